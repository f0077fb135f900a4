/*
 * Drives a FinalIK pickup of a takeable object through the taker's InteractionSystem. Init records
 * the rig's default poses. StartInteraction pushes the OnStartStopList effectors onto the taker's
 * StopStack. In normal mode it then places the interaction targets and queues _baseInteraction,
 * while initMode connects at once through OnConnectEvent. FixedUpdate waits until the stop stack
 * reports empty and then starts queued interaction objects one per step. OnConnectEvent queues the
 * connect lists, creates the HoldInteraction and moves the object onto the taker's hand pivot.
 */
using RootMotion.FinalIK;
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakeInteractionBuilder : MonoBehaviour
    {
        #region Values
        [SerializeField]
        private InteractionObject _baseInteraction;
        [SerializeField]
        private TakingTypes _takingType = TakingTypes.inBothHands;
        [SerializeField]
        private TakingTypes _avalibleFromTakingType;
        [SerializeField]
        private HoldAnimationTypes _OnStartHoldAnimation;
        [SerializeField]
        private HoldAnimationTypes _OnConnectHoldAnimation;

        private TakebleObject _takebleObject;
        [SerializeField]
        private Transform _pivotTakebleObject;

        [SerializeField]
        private FullBodyBipedEffector[] OnStartStopList = new FullBodyBipedEffector[] { };
        [SerializeField]
        private FullBodyBipedEffector[] OnConnectStopList = new FullBodyBipedEffector[] { };

        [SerializeField]
        private InteractionObject[] OnConnectStartList = new InteractionObject[] { };

        [SerializeField]
        private TakingTypes _connectTo = TakingTypes.inRightHand;

        private Transform _connectPivot;

        /// <summary>
        /// Interaction objects waiting to start. Because this is a stack, the last one pushed runs
        /// first, so OnConnectStartList entries start in reverse order.
        /// </summary>
        private Stack<InteractionObject> _startStack = new Stack<InteractionObject>();

        private ITaker taker;
        
        private Transform _root;

        private Vector3 _pivotTakebleDefPos;
        private Vector3 _pivotTakebleDefAng;

        private Vector3 _interactionTargetDefLocalPosition;
        private Vector3 _interactionTargetDefLocalAngles;

        /// <summary>
        /// Makes OnConnectEvent connect only once per StartInteraction; each start clears it again.
        /// </summary>
        private bool _connectedComplited;
        #endregion

        #region GetSet
        public TakingTypes AvalibleFromTakingType
        {
            get { return _avalibleFromTakingType; }
        }
        public TakingTypes TakingType
        {
            get
            {
                return _takingType;
            }
        }
        #endregion
               
        #region Invoke
        /// <summary>
        /// Needs to run before StartInteraction. It records the grab pivot's default local pose and
        /// the targets' pose relative to that pivot, then returns the targets to this component's
        /// parent while keeping their world pose.
        /// </summary>
        public void Init(TakebleObject takebleObject)
        {
            _takebleObject = takebleObject;
            _root = _takebleObject.ObjTransform;

            _pivotTakebleDefPos = _pivotTakebleObject.localPosition;
            _pivotTakebleDefAng = _pivotTakebleObject.localEulerAngles;

            _baseInteraction.targetsRoot.SetParent(_pivotTakebleObject, true);
            _interactionTargetDefLocalPosition = _baseInteraction.targetsRoot.localPosition;
            _interactionTargetDefLocalAngles = _baseInteraction.targetsRoot.localEulerAngles;

            _baseInteraction.targetsRoot.SetParent(base.transform.parent, true);
        }
        private void FixedUpdate()
        {
            if(taker == null)
            {
                return;
            }            

            // New starts wait until the taker's StopStack is empty, so queued stops come first.
            if (!taker.StopStackIsEmpty)
            {                
                return;
            }

            // Starts one queued object per physics step, beginning each of its targets with that
            // target's own effector.
            if (_startStack.Count > 0)
            {
                InteractionObject obj = _startStack.Pop();

                foreach (InteractionTarget item in obj.GetTargets())
                {
                    taker.InteractionSystem.StartInteraction(item.effectorType, obj, true);
                }

                return;
            }
        }
        #endregion

        private void OnConnectEvent()
        {
            if (!_connectedComplited)
            {
                // Connects only for taking type none, or when the taker offers a pivot for
                // _connectTo, which TryGetValue stores in _connectPivot. Without such a pivot, the
                // flag stays false and nothing changes.
                if (_takingType == TakingTypes.none || taker.PossiblesToTake.TryGetValue(_connectTo, out _connectPivot))
                {
                    foreach (FullBodyBipedEffector item in OnConnectStopList)
                    {
                        taker.StopStack.Push(item);
                    }

                    foreach (InteractionObject item in OnConnectStartList)
                    {
                        _startStack.Push(item);
                    }

                    _connectedComplited = true;
                    // The hold is created before any reparenting; taking type none stops right
                    // after it and leaves the object where it is.
                    new HoldInteraction(_takingType, taker.InteractiveObject, _takebleObject, _OnConnectHoldAnimation).Start();

                    if (_takingType == TakingTypes.none)
                    {
                        return;
                    }

                    if (_takingType == TakingTypes.inBothHands || _takingType == TakingTypes.inRightHand || _takingType == TakingTypes.inLeftHand)
                    {
                        _baseInteraction.targetsRoot.SetParent(taker.InteractiveObject.ObjTransform);
                    }
                    // The pivot moves to the hand and is zeroed, dragging the object with it. The
                    // object then moves under the hand, keeping that world pose, and the pivot
                    // goes back under the object at its default local pose. As a result, the
                    // object's grab pivot ends up on the hand pivot.
                    _pivotTakebleObject.SetParent(_connectPivot, true);

                    _root.SetParent(_pivotTakebleObject, true);

                    _pivotTakebleObject.localPosition = Vector3.zero;
                    _pivotTakebleObject.localEulerAngles = Vector3.zero;

                    _root.SetParent(_connectPivot, true);

                    _pivotTakebleObject.SetParent(_root, true);

                    _pivotTakebleObject.localPosition = _pivotTakebleDefPos;
                    _pivotTakebleObject.localEulerAngles = _pivotTakebleDefAng;
                }
            }
        }
        public void StartInteraction(ITaker taker, bool initMode = false)
        {
            _connectedComplited = false;

            this.taker = taker;

            if (initMode)
            {
                foreach (FullBodyBipedEffector item in OnStartStopList)
                {
                    taker.StopStack.Push(item);
                }

                OnConnectEvent();

                return;
            }

            // From here on, target offsets are measured in the taker's space.
            _baseInteraction.positionOffsetSpace = taker.InteractiveObject.ObjTransform;

            foreach (FullBodyBipedEffector item in OnStartStopList)
            {
                taker.StopStack.Push(item);
            }

            LateStart();
        }
        private void LateStart()
        {
            // Types other than the hand types and none put the targets under the taker's pivot for
            // that type. The hand types and none put them at Init's recorded pose relative to the
            // grab pivot, then move them under the object.
            if (TakingType != TakingTypes.inBothHands && TakingType != TakingTypes.inRightHand && _takingType != TakingTypes.inLeftHand && _takingType != TakingTypes.none)
            {
                Transform takingTypePivot;
                taker.PossiblesToTake.TryGetValue(TakingType, out takingTypePivot);
                _baseInteraction.targetsRoot.SetParent(takingTypePivot, true);
                
                _baseInteraction.targetsRoot.localPosition = _interactionTargetDefLocalPosition;
                _baseInteraction.targetsRoot.localEulerAngles = _interactionTargetDefLocalAngles;
            }
            else
            {
                _baseInteraction.targetsRoot.SetParent(_pivotTakebleObject, true);
                
                _baseInteraction.targetsRoot.localPosition = _interactionTargetDefLocalPosition;
                _baseInteraction.targetsRoot.localEulerAngles = _interactionTargetDefLocalAngles;
                _baseInteraction.targetsRoot.SetParent(_root, true);

            }
            // Queued here and started by FixedUpdate once the stop stack is empty.
            _startStack.Push(_baseInteraction);
        }
    }
}
