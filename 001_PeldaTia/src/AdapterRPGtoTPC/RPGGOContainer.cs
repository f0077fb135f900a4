using DZ_RPG_Engine;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    /// <summary>
    /// Registers a spawned weapon or cloth under its RPG object while the object exists.
    /// </summary>
    public class RPGGOContainer : MonoBehaviour
    {
        private RPGGameObject _rpgGameObject;

        public RPGGameObject RpgGameObject
        {
            get { return _rpgGameObject; }
            set
            {
                _rpgGameObject = value;
                RPGGOTransformsManager.Add(transform, value);
            }
        }

        private void OnDestroy()
        {
            RPGGOTransformsManager.Remove(transform);
        }
    }
}
