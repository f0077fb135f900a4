/*
 * Base type for the actions that ActionHandler runs. Execute starts the work, and Finish raises
 * OnActionFinished, which is the only signal the handler waits for before it starts the next
 * action.
 */
using System;

namespace ConsequenceActionHandler
{
    /// <summary>
    /// Abstraction to handle in-game actions
    /// </summary>
    public abstract class ConsequenceAction
    {
        #region Events
        /// <summary>
        /// Raised with the finishing action itself, so a single listener can unsubscribe from
        /// whichever action ended.
        /// </summary>
        public event Action<ConsequenceAction> OnActionFinished;
        #endregion

        #region Constructors
        protected ConsequenceAction()
        {

        }
        #endregion

        /// <summary>
        /// Launch action
        /// </summary>
        public virtual void Execute()
        {

        }

        /// <summary>
        /// Finish action
        /// </summary>
        public virtual void Finish()
        {
            LaunchOnActionFinishedEvent();
        }

        private void LaunchOnActionFinishedEvent()
        {
            // ACTION: OnActionFinished
            OnActionFinished?.Invoke(this);
        }
    }
}
