using System;
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// The move action: its axes are set by the handlers and read by the move ability each FixedUpdate;
    /// a dodge is handed to the ability at once.
    /// </summary>
    public class TPCActionMoveInput : TPCAbstractAction
    {
        private float _forwardAxis;
        private float _turnAxis;
        private float _strafeAxis;

        private Action<Vector3> _onDodge;

        public TPCActionMoveInput(Action<Vector3> onDodge) : base(TPCActionTypes.move)
        {
            _onDodge = onDodge;
        }

        public float ForwardAxis
        {
            get { return _forwardAxis; }
            set { _forwardAxis = Mathf.Clamp(value, -1f, 1f); }
        }

        public float TurnAxis
        {
            get { return _turnAxis; }
            set { _turnAxis = Mathf.Clamp(value, -1f, 1f); }
        }

        public float StrafeAxis
        {
            get { return _strafeAxis; }
            set { _strafeAxis = Mathf.Clamp(value, -1f, 1f); }
        }

        public override void StartAction(object args = null)
        {
        }

        public void DodgeToBack()
        {
            _onDodge(Vector3.back);
        }

        public void DodgeToRight()
        {
            _onDodge(Vector3.right);
        }

        public void DodgeToLeft()
        {
            _onDodge(Vector3.left);
        }
    }
}
