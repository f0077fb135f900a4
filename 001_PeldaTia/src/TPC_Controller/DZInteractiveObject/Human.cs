/*
 * Character-side interactive object. It maps the taking-type pivots found under the character,
 * wires an attack and move action collection to the controller, and does two jobs on each Update.
 * First it releases at most one queued IK effector per frame. Then it rebuilds the list of visible
 * objects at most once per second of game time. Possible interactions are built by asking each
 * visible takeable object whether it accepts no taking type or any mapped one. A static
 * destroyed-object event drops destroyed objects from the visible list.
 */
using RootMotion.FinalIK;
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class Human : InteractiveObject, ITpcDataContainer, ITaker, IMover, IWatcher
    {
        /// <summary>
        /// Effectors queued by TakebleObject when a competing hold is broken. They are drained one
        /// per Update.
        /// </summary>
        private Stack<FullBodyBipedEffector> _stopStack = new Stack<FullBodyBipedEffector>();
        private InteractionSystem _interactionSystem;
        /// <summary>
        /// Set true only by an Update that found the stack already empty, so it lags one frame
        /// behind the last pop.
        /// </summary>
        private bool _stopStackIsEmpty;
        private DataTPC _data;
        private Dictionary<TakingTypes, Transform> possiblesToTake = new Dictionary<TakingTypes, Transform>();

        private List<TPCMoveBlock> moveBlocks = new List<TPCMoveBlock>();

        private ActionContainerCollection _actions;

        public Human(DataTPC data, Transform character) : base(character)
        {
            _actions = new ActionContainerCollection(ObjTransform);
            foreach (TakingTypePivot pivot in character.GetComponentsInChildren<TakingTypePivot>())
                possiblesToTake.Add(pivot.TakeType, pivot.transform);
            _data = data;
            _interactionSystem = character.GetComponent<InteractionSystem>();
            // This is a static subscription that only Destroy removes.
            InteractiveObject.OnInteractiveObjectDestroyed += OnIntrObjDestroy;
        }

        public InteractionSystem InteractionSystem
        {
            get { return _interactionSystem; }
        }

        public Stack<FullBodyBipedEffector> StopStack
        {
            get { return _stopStack; }
        }

        public InteractiveObject InteractiveObject
        {
            get { return this; }
        }

        /// <summary>
        /// True only when the stack is empty now and the last Update also saw it empty. For
        /// example, after the final pop it stays false until the following Update.
        /// </summary>
        public bool StopStackIsEmpty
        {
            get { return _stopStackIsEmpty && _stopStack.Count == 0; }
        }

        public Dictionary<TakingTypes, Transform> PossiblesToTake
        {
            get { return possiblesToTake; }
        }

        public DataTPC Data
        {
            get { return _data; }
        }

        public ActionContainerCollection Actions
        {
            get { return _actions; }
        }

        public List<TPCMoveBlock> MoveBlocks
        {
            get { return moveBlocks; }
        }

        public override void Destroy()
        {
            base.Destroy();
            InteractiveObject.OnInteractiveObjectDestroyed -= OnIntrObjDestroy;
        }

        /// <summary>
        /// Holds the attack and move containers. Each one registers itself with the controller when
        /// constructed and at once receives the controller's current actions.
        /// </summary>
        public class ActionContainerCollection
        {
            private MeeleAttackActionContainer _attackActions;

            private MoveActionContainer _moving;

            public ActionContainerCollection(Transform tpcTransform)
            {
                _attackActions = new MeeleAttackActionContainer(tpcTransform);
                _moving = new MoveActionContainer(tpcTransform);
            }

            public MeeleAttackActionContainer Attacks
            {
                get { return _attackActions; }
            }

            public MoveActionContainer Moving
            {
                get { return _moving; }
            }
        }

        /// <summary>
        /// This array is replaced as a whole and never edited in place, so a caller still holding
        /// an older array keeps the old contents.
        /// </summary>
        private InteractiveObject[] _visibleItems = new InteractiveObject[0];

        private float _nextTimeCheckVisible;

        public InteractiveObject[] GetVisible()
        {
            return _visibleItems;
        }

        private void OnIntrObjDestroy(InteractiveObject intrObj)
        {
            // Builds a new array without the destroyed object. List.Remove drops only the first
            // match.
            List<InteractiveObject> objs = new List<InteractiveObject>();
            objs.AddRange(_visibleItems);
            objs.Remove(intrObj);
            _visibleItems = objs.ToArray();
        }

        /// <summary>
        /// Uses a pivot one unit up the character and three zones. Beyond 15 units nothing is seen.
        /// From 4 to 15 units an object must lie within 60 degrees of forward, and a raycast on
        /// layer mask 1 must hit nothing nearer than the distance minus the object's visible
        /// radius. From 2 to 4 units the cone widens to 120 degrees with no raycast, and within 2
        /// units anything counts. For example, an object 3 units away at 90 degrees is seen, but at
        /// 5 units it is not.
        /// </summary>
        private void CheckVisible()
        {
            if (Time.time < _nextTimeCheckVisible)
                return;
            // Throttles the scan so the next one may run one second of game time later.
            _nextTimeCheckVisible = Time.time + 1;
            Vector3 viewPivot = ObjTransform.position + ObjTransform.up;
            Vector3 viewNormal = ObjTransform.forward;
            float viewDist = 15;
            float viewAngle = 60;
            float awerenessDist = 4;
            List<InteractiveObject> vis = new List<InteractiveObject>();
            foreach (InteractiveObject obj in InteractiveObject.GetAll())
            {
                Vector3 itemPos = obj.GetVisiblePos() - viewPivot;
                Vector3 direction = itemPos.normalized;
                float dist = itemPos.magnitude;
                if (dist > viewDist)
                    continue;
                if (dist > awerenessDist)
                {
                    if (Vector3.Angle(direction, viewNormal) > viewAngle) continue;
                    // Shortening the ray by the object's radius keeps a hit at the object's own
                    // surface from counting as a blocker.
                    if (Physics.Raycast(viewPivot, direction, dist - obj.GetVisibleRadius(), 1)) continue;
                }
                else if (dist > awerenessDist / 2)
                {
                    if (Vector3.Angle(direction, viewNormal) > viewAngle * 2) continue;
                }
                vis.Add(obj);
            }
            _visibleItems = vis.ToArray();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // Releases a single effector per frame: it zeroes that effector's position and
            // rotation weights, then stops its interaction and pops it.
            if (_stopStack.Count > 0)
            {
                this.InteractionSystem.ik.solver.GetEffector(_stopStack.Peek()).positionWeight = 0;
                this.InteractionSystem.ik.solver.GetEffector(_stopStack.Peek()).rotationWeight = 0;
                InteractionSystem.StopInteraction(_stopStack.Pop());
                _stopStackIsEmpty = false;
            }
            else
                _stopStackIsEmpty = true;

            CheckVisible();
        }

        /// <summary>
        /// Same one-unit-up point that CheckVisible uses as its eye pivot, so humans are seen at
        /// the height they look from.
        /// </summary>
        public override Vector3 GetVisiblePos()
        {
            return ObjTransform.position + ObjTransform.up;
        }

        public override float GetVisibleRadius()
        {
            return 0.7f;
        }

        public Interaction[] GetPossibleInteractionsOnVisible()
        {
            List<Interaction> result = new List<Interaction>();
            foreach (InteractiveObject intrObj in GetVisible())
                result.AddRange(GetPossibleInteractions(intrObj));
            return result.ToArray();
        }
        
        /// <summary>
        /// Only takeable objects produce interactions: one TakeInteraction for TakingTypes.none if
        /// allowed, plus one for each mapped pivot type the object accepts. Each check also records
        /// the matching builder on the object.
        /// </summary>
        public override List<Interaction> GetPossibleInteractions(InteractiveObject interactiveObject)
        {
            List<Interaction> interactions = new List<Interaction>();
            if (interactiveObject is TakebleObject)
            {
                TakebleObject takableObject = interactiveObject as TakebleObject;
                if (takableObject.ChecPosibleToTake(this, TakingTypes.none))
                    interactions.Add(new TakeInteraction(_data, TakingTypes.none, this, takableObject));
                foreach (TakingTypes takingTypes in PossiblesToTake.Keys)
                {
                    if (takableObject.ChecPosibleToTake(this, takingTypes))
                        interactions.Add(new TakeInteraction(_data, takingTypes, this, takableObject));
                }
            }
            return interactions;
        }
        
        /// <summary>
        /// Stores the enum as its integer value in the shared data.
        /// </summary>
        public void SetHoldAnimation(HoldAnimationTypes holdAnimation)
        {
            _data.HoldAnimationType = (int) holdAnimation;
        }
    }
}
