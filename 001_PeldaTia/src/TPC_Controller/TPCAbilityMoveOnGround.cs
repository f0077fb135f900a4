/*
 * Each FixedUpdate reads the move action's axes and, when DataTPC has an auto-move target,
 * replaces them with steering toward it. It then turns the transform, sets the Rigidbody velocity
 * and writes the axes it used back to DataTPC.MoveAxis. A dodge overrides the velocity for its
 * duration, and Exit zeroes the velocity so the body does not keep drifting.
 */
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Walking on the ground (AbilityTypes.moveOnGround) while the character is not dead: offers the
    /// move action, turns its axes into turning and Rigidbody velocity, plays dodges one at a time, and walks to
    /// DataTPC.AutoMoveTarget, completing it when reached or when its time is over.
    /// </summary>
    public class TPCAbilityMoveOnGround : TPCAbstractAbility
    {
        private const float MoveSpeed = 4f;
        private const float TurnSpeed = 240f;
        private const float DodgeDuration = 0.5f;

        private TPCActionMoveInput _move;
        private Vector3 _dodgeDirection;
        private float _dodgeTime;

        public TPCAbilityMoveOnGround(DataTPC data) : base(data)
        {
            _move = new TPCActionMoveInput(Dodge);
        }

        protected override int Condition()
        {
            if (_tpcData.CurrentRagdollState != DataTPC.RagdollState.dead)
                return (int)EAStateFlag.StandingFlag;
            return 0;
        }

        protected override void Start()
        {
            AddTPCAction(_move);
        }

        protected override void Exit()
        {
            RemoveTPCAction(_move);
            _tpcData.RigidbodyTPC.velocity = Vector3.zero;
        }

        private void Dodge(Vector3 localDirection)
        {
            // A dodge requested while another is running is ignored; _dodgeTime counts down from
            // 0.5 s in FixedUpdate.
            if (_dodgeTime > 0)
                return;
            _dodgeDirection = localDirection;
            _dodgeTime = DodgeDuration;
            // Any backward component picks dodgeBack; otherwise a positive x picks right, and a
            // zero or negative x picks left.
            if (localDirection.z < 0)
                _tpcData.CurrentAnimationType = TPC_Animator.AnimationType.dodgeBack;
            else
                _tpcData.CurrentAnimationType = localDirection.x > 0 ? TPC_Animator.AnimationType.dodgeRight : TPC_Animator.AnimationType.dodgeLeft;
        }

        protected override void FixedUpdate(float deltaTime)
        {
            Transform tpc = _tpcData.TransformTPC;
            float forward = _move.ForwardAxis;
            float turn = _move.TurnAxis;
            float strafe = _move.StrafeAxis;

            AutoMoveTarget target = _tpcData.AutoMoveTarget;
            if (target != null)
            {
                Vector3 local = tpc.InverseTransformDirection(Vector3.ProjectOnPlane(target.EndPoint - tpc.position, tpc.up));
                // The reach radius is MaxDist for byMaxAndMinDist and MinDist otherwise. Distance
                // is measured in the character's own horizontal plane, so a height difference does
                // not count.
                bool reached = local.magnitude <= (target.Type == AutoMoveTarget.CompleteTypes.byMaxAndMinDist ? target.MaxDist : target.MinDist);
                // The target is cleared before the callback runs, so the callback can set a new
                // target without it being wiped; the axes are zeroed for this step.
                if (reached || Time.time > target.BreakTime)
                {
                    _tpcData.AutoMoveTarget = null;
                    forward = turn = strafe = 0;
                    if (target.OnComplite != null)
                        target.OnComplite(reached);
                }
                else
                {
                    local.Normalize();
                    // For example, local direction (0.6, 0, 0.8) gives turn 1.2, clamped to 1, and
                    // forward 0.8 × Speed. A target behind (z ≤ 0) gives forward 0, so the
                    // character turns in place first.
                    turn = Mathf.Clamp(local.x * 2f, -1f, 1f);
                    forward = local.z > 0 ? local.z * target.Speed : 0;
                    strafe = 0;
                }
            }

            tpc.Rotate(tpc.up, turn * TurnSpeed * deltaTime, Space.World);
            Vector3 velocity = (tpc.forward * forward + tpc.right * strafe) * MoveSpeed;
            if (_dodgeTime > 0)
            {
                _dodgeTime -= deltaTime;
                // The local dodge direction is turned into world space and fully replaces the
                // walking velocity at MoveSpeed; Vector3.right gives 4 units per second to the
                // character's right.
                velocity = tpc.TransformDirection(_dodgeDirection) * MoveSpeed;
            }
            _tpcData.RigidbodyTPC.velocity = velocity;

            // Written after auto-move, so MoveAxis holds the axes actually applied, not the raw
            // input.
            _tpcData.MoveAxis.ForwardAxis = forward;
            _tpcData.MoveAxis.TurnAxis = turn;
            _tpcData.MoveAxis.StrafeAxis = strafe;
        }
    }
}
