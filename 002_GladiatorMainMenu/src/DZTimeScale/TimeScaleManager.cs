using System.Collections.Generic;
using UnityEngine;

namespace DZTimeScale
{
    // sets Time.timeScale to the lowest of the limits it holds, or back to 1 when none is left
    public static class TimeScaleManager
    {
        private static readonly List<TimeScaleLimit> _limits = new List<TimeScaleLimit>();

        public static void Add(TimeScaleLimit limit)
        {
            _limits.Add(limit);
            Apply();
        }

        public static void Remove(TimeScaleLimit limit)
        {
            _limits.Remove(limit);
            Apply();
        }

        private static void Apply()
        {
            float scale = 1f;
            foreach (var limit in _limits)
                scale = Mathf.Min(scale, limit.Scale);
            Time.timeScale = scale;
        }
    }
}
