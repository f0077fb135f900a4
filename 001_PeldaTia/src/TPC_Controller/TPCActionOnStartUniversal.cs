using System;

namespace TPC_Controller
{
    /// <summary>
    /// An action that calls back its ability when started (jump, ragdoll to dead, ragdoll to stand).
    /// </summary>
    public class TPCActionOnStartUniversal : TPCAbstractAction
    {
        private Action _onStart;

        public TPCActionOnStartUniversal(Action onStart, TPCActionTypes actionType) : base(actionType)
        {
            _onStart = onStart;
        }

        public override void StartAction(object args = null)
        {
            _onStart();
        }
    }
}
