using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// A hold on free movement that a job puts into IMover.MoveBlocks: keep looking at a target.
    /// </summary>
    public class TPCMoveBlock
    {
        private Transform _lookTarget;
        private float _value;
        private IMover _mover;

        public TPCMoveBlock(Transform lookTarget, float value, IMover mover)
        {
            _lookTarget = lookTarget;
            _value = value;
            _mover = mover;
        }
    }
}
