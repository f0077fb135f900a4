/*
 * MonoBehaviour that runs the current ability state and relays the actions it publishes to
 * registered handlers. On Awake, or when Init is called earlier, it builds the first state through
 * the child AbilityInitializer and hooks the state's action-added and action-removed delegates.
 * Every added action is forwarded to all handlers and remembered, so a handler registered later is
 * replayed the full list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller
{
    public class TPCController : MonoBehaviour
    {
        private TPCAbstractAbility _currentState;

        private List<ITPCActionsHandler> _ai = new List<ITPCActionsHandler>();

        private List<TPCAbstractAction> _avalibleActions = new List<TPCAbstractAction>();

        public void AddHandler(ITPCActionsHandler handler)
        {
            _ai.Add(handler);
            foreach (TPCAbstractAction action in _avalibleActions)
                handler.AddTPCAction(action);
        }

        public void RemoveHandler(ITPCActionsHandler handler)
        {
            // The handler is not told to drop the actions it already holds.
            _ai.Remove(handler);
        }

        public void Init()
        {
            Awake();
        }

        private void Awake()
        {
            // The null check makes Init and Awake safe to call in either order, since whichever
            // runs first builds the state. An AbilityInitializer must exist among the children.
            if (_currentState == null)
                SwitchState(GetComponentInChildren<AbilityInitializer>().Init(transform));
        }


        private void SwitchState(TPCAbstractAbility newState)
        {
            _currentState = newState;
            // Actions published by the state through these delegates reach every registered
            // handler.
            _currentState.OnActionAddedDelegate = AddTPCAction;
            _currentState.OnActionRemovedDelegate = RemoveTPCAction;
            _currentState.OnStart();
        }

        private void AddTPCAction(TPCAbstractAction action)
        {
            foreach (ITPCActionsHandler ai in _ai)
                ai.AddTPCAction(action);
            _avalibleActions.Add(action);
        }
        private void RemoveTPCAction(TPCAbstractAction action)
        {
            foreach (ITPCActionsHandler ai in _ai)
                ai.RemoveTPCAction(action);
            _avalibleActions.Remove(action);
        }
        
        /// <summary>
        /// Both physics and animator callbacks assume _currentState was set by Awake or Init.
        /// OnAnimatorMove also receives Time.fixedDeltaTime.
        /// </summary>
        private void FixedUpdate()
        {
            _currentState.OnFixedUpdate(Time.fixedDeltaTime);
        }
        private void OnAnimatorMove()
        {
            _currentState.OnAnimatorMove(Time.fixedDeltaTime);
        }
    }
}
