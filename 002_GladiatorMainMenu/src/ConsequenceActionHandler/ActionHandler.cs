/*
 * Runs ConsequenceAction objects one at a time in queue order. Adding or inserting an action
 * starts the queue if it is idle, and each action's OnActionFinished event starts the next one.
 * When an action finishes inside its own Execute call, the actions after it run in nested calls
 * within the same frame.
 */
using System.Collections.Generic;

namespace ConsequenceActionHandler
{
    public class ActionHandler
    {
        /// <summary>
        /// True from the moment an action starts until it raises OnActionFinished; while it is
        /// true, new actions only wait in the queue.
        /// </summary>
        private bool executing = false;
        private List<ConsequenceAction> actionQueue = new List<ConsequenceAction>();

        #region Public methods
        public void AddAction(ConsequenceAction item)
        {
            actionQueue.Add(item);

            if (executing == false)
            {
                PlayNext();
            }
        }

        /// <summary>
        /// Inserting at index 0 while an action runs makes the item the next one to start.
        /// </summary>
        public void Insert(int index, ConsequenceAction item)
        {
            actionQueue.Insert(index, item);

            if (executing == false)
            {
                PlayNext();
            }
        }

        public void RemoveAction(ConsequenceAction action)
        {
            actionQueue.Remove(action);
        }
        #endregion

        #region Private methods
        private void Execute(ConsequenceAction action)
        {
            if (executing || action == null)
                return;

            executing = true;

            // The subscription must come before Execute: an action that finishes synchronously
            // would otherwise raise its event with no listener and leave executing stuck at true.
            SubscribeTo(action);

            action.Execute();
        }

        #region Event sibscription handlers
        private void SubscribeTo(ConsequenceAction action)
        {
            action.OnActionFinished += ActionFinished;
        }

        private void ActionFinished(ConsequenceAction action)
        {
            UnsubscribeTo(action);

            executing = false;

            PlayNext();
        }

        private void UnsubscribeTo(ConsequenceAction action)
        {
            action.OnActionFinished -= ActionFinished;
        }
        #endregion

        private void PlayNext()
        {
            if (executing || actionQueue.Count == 0)
                return;

            var action = actionQueue[0];

            // The action leaves the queue before it runs, so a later PlayNext never starts it
            // twice.
            RemoveAction(action);
            Execute(action);
        }
        #endregion
    }
}
