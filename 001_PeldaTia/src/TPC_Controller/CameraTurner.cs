using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Turns the battle camera; the settings window sets its sensitivity and saves it for the next battle.
    /// </summary>
    public class CameraTurner : MonoBehaviour
    {
        [SerializeField]
        private float _sensitivity = 1f;

        private void Start()
        {
            _sensitivity = PlayerPrefs.GetFloat("_sensitivity", _sensitivity);
        }

        public float Sensitivity
        {
            get { return _sensitivity; }
            set { _sensitivity = value; }
        }
    }
}
