using System;

namespace TPC_Controller
{
    /// <summary>
    /// A piece of the character's behaviour. It is active while Condition returns a flag (not 0):
    /// Start on becoming active, FixedUpdate while active, Exit on becoming inactive. Actions it
    /// offers go out through OnActionAddedDelegate / OnActionRemovedDelegate.
    /// </summary>
    public abstract class TPCAbstractAbility
    {
        protected DataTPC _tpcData;

        private bool _active;

        public Action<TPCAbstractAction> OnActionAddedDelegate;
        public Action<TPCAbstractAction> OnActionRemovedDelegate;

        public TPCAbstractAbility(DataTPC data)
        {
            _tpcData = data;
        }

        protected abstract int Condition();

        protected virtual void Start()
        {
        }

        protected virtual void Exit()
        {
        }

        protected virtual void FixedUpdate(float deltaTime)
        {
        }

        protected void AddTPCAction(TPCAbstractAction action)
        {
            if (OnActionAddedDelegate != null)
                OnActionAddedDelegate(action);
        }

        protected void RemoveTPCAction(TPCAbstractAction action)
        {
            if (OnActionRemovedDelegate != null)
                OnActionRemovedDelegate(action);
        }

        public void OnStart()
        {
            _active = true;
            Start();
        }

        public void OnFixedUpdate(float deltaTime)
        {
            bool active = Condition() != 0;
            if (active != _active)
            {
                _active = active;
                if (active)
                    Start();
                else
                    Exit();
            }
            if (_active)
                FixedUpdate(deltaTime);
        }

        public virtual void OnAnimatorMove(float deltaTime)
        {
        }
    }
}
