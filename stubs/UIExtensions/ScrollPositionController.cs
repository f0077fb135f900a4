// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): ScrollPositionController, the early API. It keeps
// a scroll position in data-index units (0 .. count-1), scrolls to an index over time, and reports each new
// position through OnUpdatePosition.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class ScrollPositionController : MonoBehaviour
    {
        [Serializable]
        public class UpdatePositionEvent : UnityEvent<float> { }

        public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();

        int dataCount;
        float position, scrollFrom, scrollTo, scrollDuration, scrollElapsed;
        bool autoScrolling;

        public void SetDataCount(int count)
        {
            dataCount = count;
            SetPosition(position);
        }

        public void ScrollTo(int index, float duration)
        {
            scrollFrom = position;
            scrollTo = Mathf.Clamp(index, 0, Mathf.Max(0, dataCount - 1));
            scrollDuration = duration;
            scrollElapsed = 0f;
            autoScrolling = true;
            if (duration <= 0f) Update();
        }

        void Update()
        {
            if (!autoScrolling) return;
            scrollElapsed += Time.unscaledDeltaTime;
            float t = scrollDuration > 0f ? Mathf.Clamp01(scrollElapsed / scrollDuration) : 1f;
            // Ease out: fast at first, settling on the index.
            SetPosition(Mathf.Lerp(scrollFrom, scrollTo, 1f - (1f - t) * (1f - t)));
            if (t >= 1f) autoScrolling = false;
        }

        void SetPosition(float value)
        {
            position = Mathf.Clamp(value, 0f, Mathf.Max(0, dataCount - 1));
            OnUpdatePosition.Invoke(position);
        }
    }
}
