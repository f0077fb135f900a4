using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Places the battle camera at its offset, scaled by the camera angle the settings window saves.
    /// </summary>
    public class CameraAutoOffseter : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _offset = new Vector3(0, 3, -4);

        private void Start()
        {
            RepositionOffsets();
        }

        public void RepositionOffsets()
        {
            transform.localPosition = new Vector3(_offset.x, _offset.y * PlayerPrefs.GetFloat("_cameraAngle", 1), _offset.z);
        }
    }
}
