using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// The player's controller on the player character's TPC object: makes it the player's character
    /// for TPCStaticActionListner and keeps the target the player looks at.
    /// </summary>
    public class UserController : MonoBehaviour
    {
        private Transform _lookTarget;

        public Transform LookTarget
        {
            get { return _lookTarget; }
            set { _lookTarget = value; }
        }

        private void Start()
        {
            TPCStaticActionListner.TPCHuman = InteractiveObject.Get(transform) as Human;
        }
    }
}
