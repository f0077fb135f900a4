using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// The player's controller on the player character's TPC object: makes it the player's character
    /// for TPCStaticActionListner, keeps the target the player looks at and starts the attack the
    /// character offers when the player presses the "Attack" button.
    /// </summary>
    public class UserController : MonoBehaviour
    {
        public const string AttackButtonName = "Attack";

        private readonly UserControllerData _data = new UserControllerData();
        private Transform _lookTarget;
        private TPCActionHandlerButtonDown _attackHandler;

        public Transform LookTarget
        {
            get { return _lookTarget; }
            set { _lookTarget = value; }
        }

        private void Start()
        {
            TPCStaticActionListner.TPCHuman = InteractiveObject.Get(transform) as Human;
        }

        private void Update()
        {
            var attack = (InteractiveObject.Get(transform) as Human)?.Actions.Attacks.AnyAttack;
            if (attack == null)
            {
                _attackHandler = null;
                return;
            }
            if (_attackHandler == null || _attackHandler.Action != attack)
            {
                _attackHandler = new TPCActionHandlerButtonDown(attack, _data, AttackButtonName);
            }
            _attackHandler.Update(Time.deltaTime);
        }
    }
}
