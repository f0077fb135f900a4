/*
 * Wraps one or more LeanTween tweens as a single queued action. Each tween is paused when it is
 * added and resumed only when the action executes. The action finishes once every wrapped tween
 * has reported completion, or at once when it wraps none. A parallel list of flags, indexed like
 * the tween list, records which tweens are done.
 */
using System;
using System.Collections.Generic;

namespace ConsequenceActionHandler
{
    public class LeanTweenAction : ConsequenceAction
    {
        private List<LTDescr> tweens = new List<LTDescr>();
        /// <summary>
        /// Same length and order as tweens; entry i becomes true once tweens[i] completes.
        /// </summary>
        private List<bool> tweensFinished = new List<bool>();

        public LeanTweenAction(LTDescr tween)
        {
            AddTween(tween);
        }

        public LeanTweenAction(List<LTDescr> tweens)
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                AddTween(tweens[i]);
            }
        }

        public override void Execute()
        {
            base.Execute();

            foreach (var tween in tweens)
            {
                tween.resume();
            }

            if (tweens.Count == 0)
                Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        #region Private methods
        private void AddTween(LTDescr tween)
        {
            if (tween != null)
            {
                tweens.Add(tween);
                tweensFinished.Add(false);

                // Pausing here keeps a tween that was created early from playing before
                // ActionHandler reaches this action.
                tween.pause();

                // The local function captures this tween, so each completion marks only its own
                // flag.
                void additionalOnCompteHandler() => TweenFinished(tween);

                AddOnComplete(tween, additionalOnCompteHandler);
            }
        }

        private void TweenFinished(LTDescr tween)
        {
            SetTweenFinished(tween);

            if (AllTweensFinished())
            {
                Finish();
            }
        }

        private bool AllTweensFinished()
        {
            foreach (bool tweenFinished in tweensFinished)
            {
                if (tweenFinished == false)
                    return false;
            }

            return true;
        }

        private void SetTweenFinished(LTDescr finishedTween)
        {
            int tweenIndex = tweens.FindIndex(x => x == finishedTween);

            if (tweenIndex >= 0)
                tweensFinished[tweenIndex] = true;
        }

        private void AddOnComplete(LTDescr tween, Action additionalOnComplete)
        {
            // When the tween already reports extra completion callbacks, the handler is appended
            // with += so those callbacks still run; otherwise setOnComplete installs it.
            if (tween.hasExtraOnCompletes)
            {
                tween.optional.onComplete += additionalOnComplete;
            }
            else
            {
                tween.setOnComplete(additionalOnComplete);
            }
        }
        #endregion
    }
}
