/*
 * Holds the runtime state of a third-person character and builds its physics setup. The
 * constructor adds a Rigidbody and a capsule collider, creates a Human or Beast interactive object
 * by unit type and hands it to the HitBox, then wraps the Animator in a MoveInterface. Property
 * setters push animation state to the animator as integer parameters, and landing or leaving the
 * ground switches the animation. It also keeps ragdoll state, an attachment body with a local
 * pose, and an optional AutoMoveTarget.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class DataTPC : IAutoMover, IAnimatorContainer
    {
        public DataTPC(Transform transform, PeldaTia.UnitType type = PeldaTia.UnitType.Human)
        {
            AutoMoveTarget = null;

            LocalConnectedUp = Vector3.up;
            LocalConnectedForward = Vector3.forward;
            LocalConnectedPosition = Vector3.zero;

            ConnectedToOtherBody = null;

            // The animator parameter hashes are static and computed once for all characters, with
            // -1 meaning not yet computed.
            if (hashAnimNum < 0) { hashAnimNum = Animator.StringToHash("AnimationNum"); }
            if (hashAnimExtNum < 0) { hashAnimExtNum = Animator.StringToHash("AnimationNumStable"); }

            _abilityActiveData = new AbilitysActivatorsData();
            transformTpc = transform;

            // The Rigidbody set up below has no gravity, mass 70 and frozen rotation, so physics
            // neither pulls it down nor rotates it.
            rigidbodyTpc = transformTpc.gameObject.AddComponent<Rigidbody>();
            // The transform must already carry HitBox and Animator components. A type other than
            // Human or Beast leaves the interactive object null, and the HitBox receives null.
            if (type == PeldaTia.UnitType.Human)
            {
                tpcInteractiveObject = new DZInteractiveObject.Human(this, transformTpc);
            }
            if(type == PeldaTia.UnitType.Beast)
            {
                tpcInteractiveObject = new DZInteractiveObject.Beast(this, transformTpc);
            }
            transformTpc.GetComponent<HitBox>().SetInteractiveObject(tpcInteractiveObject);

            animator = transformTpc.GetComponent<Animator>();
            moveAxis = new MoveInterface(animator);
            rigidbodyTpc.useGravity = false;
            rigidbodyTpc.mass = 70;
            rigidbodyTpc.constraints = RigidbodyConstraints.FreezeRotation;
            Collider = transformTpc.gameObject.AddComponent<CapsuleCollider>();

            // With center 1, height 1 and radius 0.3 the capsule spans local y 0.5 to 1.5. The
            // zero-friction material lets it slide along walls and slopes.
            Collider.center = Vector3.up;
            Collider.radius = 0.3f;
            Collider.height = 1f;
            Collider.material = new PhysicMaterial() { dynamicFriction = 0f ,staticFriction = 0f };

            // With root motion off, animations do not move the transform.
            Animator.applyRootMotion = false;
        }

        static int hashAnimNum = -1;
        static int hashAnimExtNum = -1;

        private Transform transformTpc;
        private Animator animator;
        private Rigidbody rigidbodyTpc;
        private MoveInterface moveAxis;
        private bool footsOnGround = true;
        private TPC_Animator.AnimationType currentAnimationType;
        private int holdAnimationType;

        private AbilitysActivatorsData _abilityActiveData;

        public Transform TransformTPC
        {
            get { return transformTpc; }
        }
        public CapsuleCollider Collider { get; private set; }
        public Rigidbody RigidbodyTPC
        {
            get { return rigidbodyTpc; }
        }
        public Animator Animator
        {
            get { return animator; }
        }
        public MoveInterface MoveAxis
        {
            get { return moveAxis; }
        }

        /// <summary>
        /// Acts only on a change. Landing plays landingIdleHard unless a climb animation runs, and
        /// leaving the ground plays falling unless a jump animation already runs; the stored value
        /// is updated in every case.
        /// </summary>
        public bool IsFootsOnGround
        {
            get { return footsOnGround; }
            set
            {
                if(footsOnGround != value)
                {
                    if(value)
                    {
                        if(CurrentAnimationType != TPC_Animator.AnimationType.climbingHumanUpFromStay &&
                           CurrentAnimationType != TPC_Animator.AnimationType.climbingHumanUp)
                        {
                            CurrentAnimationType = TPC_Animator.AnimationType.landingIdleHard;
                        }
                    }
                    else
                    {
                        if (CurrentAnimationType != TPC_Animator.AnimationType.jumpIdle &&
                            CurrentAnimationType != TPC_Animator.AnimationType.jumpRunLU &&
                            CurrentAnimationType != TPC_Animator.AnimationType.jumpRunRU)
                        {
                            CurrentAnimationType = TPC_Animator.AnimationType.falling;
                        }
                    }
                }
                footsOnGround = value;
            }
        }

        public Vector3 TargetVelocity { get; set; }

        public Transform ConnectedToOtherBody { get; set; }
        public Vector3 LocalConnectedPosition { get; set; }
        public Vector3 LocalConnectedForward { get; set; }
        public Vector3 LocalConnectedUp { get; set; }

        public TPC_Animator.AnimationType CurrentAnimationType
        {
            get { return currentAnimationType; }
            // Only a changed value reaches the animator, written to both AnimationNum and
            // AnimationNumStable. Without an Animator the value is not stored either.
            set {
                if(currentAnimationType != value)
                {
                    if (Animator == null) { return; }
                    currentAnimationType = value;
                    Animator.SetInteger(hashAnimNum, (int)currentAnimationType);
                    Animator.SetInteger(hashAnimExtNum, (int)currentAnimationType);
                }
            }
        }

        public int HoldAnimationType
        {
            get { return holdAnimationType; }
            // Unlike CurrentAnimationType, this writes on every set and hashes the parameter name
            // on each call.
            set {
                holdAnimationType = value;
                Animator.SetInteger("HoldAnimation", holdAnimationType);
            }
        }
        
        public RagdollState CurrentRagdollState { get { return currentRagdollState; } set { currentRagdollState = value; } }
        public enum RagdollState
        {
            standable,
            grouped,
            dead
        }

        private RagdollState currentRagdollState;

        private DZInteractiveObject.InteractiveObject tpcInteractiveObject;
        public DZInteractiveObject.InteractiveObject TpcInteractiveObject { get { return tpcInteractiveObject; } }
        
        public AutoMoveTarget AutoMoveTarget { get; set; }

        public AbilitysActivatorsData AbilityActiveData { get { return _abilityActiveData; } }

    }
}
