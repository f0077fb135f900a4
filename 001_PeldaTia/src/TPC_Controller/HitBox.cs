using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Sits on the character's TPC object and knows the interactive object that its hits belong to.
    /// </summary>
    public class HitBox : MonoBehaviour
    {
        private InteractiveObject _interactiveObject;

        public void SetInteractiveObject(InteractiveObject interactiveObject)
        {
            _interactiveObject = interactiveObject;
        }
    }
}
