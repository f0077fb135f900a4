using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller.AI
{
    /// <summary>
    /// Runs one AI job at a time for the character on this TPC object; a new job breaks the old one.
    /// </summary>
    public class AIController : MonoBehaviour
    {
        private AbstractAIJob _activeJob;

        public InteractiveObject Tpc
        {
            get { return InteractiveObject.Get(transform); }
        }

        public AbstractAIJob ActiveJob
        {
            get { return _activeJob; }
            set
            {
                if (_activeJob != null && _activeJob != value)
                    _activeJob.Break();
                _activeJob = value;
                if (_activeJob != null)
                    _activeJob.Start(this);
            }
        }

        public void OnJobFinished(AbstractAIJob job)
        {
            if (_activeJob == job)
                _activeJob = null;
        }

        private void FixedUpdate()
        {
            if (_activeJob != null)
                _activeJob.Update(Time.fixedDeltaTime);
        }
    }
}
