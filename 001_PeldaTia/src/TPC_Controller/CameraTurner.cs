using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Turns the battle camera; the settings window sets its sensitivity.
    /// </summary>
    public class CameraTurner : MonoBehaviour
    {
        [SerializeField]
        private float _sensitivity = 1f;

        public float Sensitivity
        {
            get { return _sensitivity; }
            set { _sensitivity = value; }
        }
    }
}
