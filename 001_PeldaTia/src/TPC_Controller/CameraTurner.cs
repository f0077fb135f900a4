using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Turns the battle camera (the rig it sits on) around the vertical by the player's horizontal drag,
    /// scaled by the sensitivity; the settings window sets the sensitivity and saves it for the next battle.
    /// </summary>
    public class CameraTurner : MonoBehaviour
    {
        [SerializeField]
        private float _sensitivity = 1f;

        private float _lastMouseX;

        private void Start()
        {
            _sensitivity = PlayerPrefs.GetFloat("_sensitivity", _sensitivity);
        }

        private void Update()
        {
            if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
                transform.Rotate(Vector3.up, (Input.mousePosition.x - _lastMouseX) * _sensitivity, Space.World);
            _lastMouseX = Input.mousePosition.x;
        }

        public float Sensitivity
        {
            get { return _sensitivity; }
            set { _sensitivity = value; }
        }
    }
}
