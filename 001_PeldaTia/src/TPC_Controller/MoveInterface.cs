/*
 * Wraps four animator float parameters, Forward, Turn, Strafe and Vertical, as axis properties.
 * Each setter clamps the value to -1..1, caches it and forwards it to the animator.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class MoveInterface
    {
        public MoveInterface(Animator animator)
        {
            _animator = animator;
            // The hashes are static, and every constructor recomputes them to the same values.
            _hashForward = Animator.StringToHash("Forward");
            _hashTurn = Animator.StringToHash("Turn");
            _hashStrafe = Animator.StringToHash("Strafe");
            _hashVertical = Animator.StringToHash("Vertical");
        }
        private float _forwardAxis;
        private float _turnAxis;
        private float _strafeAxis;
        private float _verticalAxis;
        private static int _hashForward = 0;
        private static int _hashTurn;
        private static int _hashStrafe;
        private static int _hashVertical;

        private Animator _animator;

        public float ForwardAxis
        {
            get { return _forwardAxis; }
            set
            {
                // Clamping comes before caching, so ForwardAxis = 1.7 stores and sends 1. The
                // getter returns this cached value, not the animator's.
                _forwardAxis = Mathf.Clamp(value, -1f, 1f);
                _animator.SetFloat(_hashForward, _forwardAxis);
            }
        }
        public float TurnAxis
        {
            get { return _turnAxis; }
            set
            {
                _turnAxis = Mathf.Clamp(value, -1f, 1f);
                _animator.SetFloat(_hashTurn, _turnAxis);
            }
        }
        public float StrafeAxis
        {
            get { return _strafeAxis; }
            set
            {
                _strafeAxis = Mathf.Clamp(value, -1f, 1f);
                _animator.SetFloat(_hashStrafe, _strafeAxis);
            }
        }
        public float VerticalAxis
        {
            get { return _verticalAxis; }
            set
            {
                _verticalAxis = Mathf.Clamp(value, -1f, 1f);
                _animator.SetFloat(_hashVertical, _verticalAxis);
            }
        }
    }
}
