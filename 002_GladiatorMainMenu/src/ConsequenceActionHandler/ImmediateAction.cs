/*
 * Wraps a delegate as an action that runs it and finishes within the same Execute call, so
 * ActionHandler moves straight on to the next action; a null delegate still finishes.
 */
using System;

namespace ConsequenceActionHandler
{
    public class ImmediateAction : ConsequenceAction
    {
        private Action executeAction;

        public ImmediateAction(Action executeAction)
        {
            this.executeAction = executeAction;
        }

        public override void Execute()
        {
            base.Execute();

            executeAction?.Invoke();

            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }
    }
}
