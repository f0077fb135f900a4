using System;
using UnityEngine;

namespace BattleGenerator.Tutorial
{
    /// <summary>
    /// One step of the battle tutorial: TutorialInitializer starts it, it runs each frame until it calls
    /// StepCompleted (directly or by name through Invoke), then it finishes and reports to the initializer
    /// </summary>
    public abstract class TutorialStep : MonoBehaviour
    {
        public event Action<TutorialStep> Completed;

        private bool _running;

        public void StartStep()
        {
            _running = true;
            OnStepStart();
        }

        private void Update()
        {
            if (_running)
            {
                OnStepUpdate(Time.deltaTime);
            }
        }

        protected abstract void OnStepStart();

        protected virtual void OnStepUpdate(float deltaTime)
        {
        }

        protected virtual void OnStepFinished()
        {
        }

        protected void StepCompleted()
        {
            _running = false;
            OnStepFinished();
            if (Completed != null)
            {
                Completed(this);
            }
        }
    }
}
