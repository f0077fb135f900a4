using UnityEngine;

namespace DZTimeScale
{
    // slows the game down to its scale while the component is enabled
    public class TimeScaleLimitContainer : MonoBehaviour
    {
        [SerializeField] private float _scale = 0.3f;
        private TimeScaleLimit _limit;

        private void OnEnable()
        {
            _limit = new TimeScaleLimit(_scale);
            TimeScaleManager.Add(_limit);
        }

        private void OnDisable()
        {
            TimeScaleManager.Remove(_limit);
        }
    }
}
