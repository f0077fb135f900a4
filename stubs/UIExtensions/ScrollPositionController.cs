// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): ScrollPositionController, the early API. It turns
// drags into a scroll position in data-index units (0 .. count-1), snaps to the nearest index when the drag ends,
// scrolls to an index over time, and reports each new position through OnUpdatePosition.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class ScrollPositionController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum ScrollDirection { Vertical, Horizontal }

        [Serializable]
        public class UpdatePositionEvent : UnityEvent<float> { }

        [SerializeField] RectTransform viewport;
        [SerializeField] ScrollDirection directionOfRecognize = ScrollDirection.Vertical;
        // Positions moved by a drag across the whole viewport.
        [SerializeField] float scrollSensitivity = 5f;
        [SerializeField] float snapDuration = 0.3f;

        public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();

        int dataCount;
        float position, dragStartPosition, scrollFrom, scrollTo, scrollDuration, scrollElapsed;
        Vector2 dragStartPointer;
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

        public void OnBeginDrag(PointerEventData eventData)
        {
            autoScrolling = false;
            dragStartPointer = eventData.position;
            dragStartPosition = position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            var area = viewport != null ? viewport : transform as RectTransform;
            bool vertical = directionOfRecognize == ScrollDirection.Vertical;
            float length = area != null ? (vertical ? area.rect.height : area.rect.width) : 0f;
            if (length <= 0f) return;
            var moved = eventData.position - dragStartPointer;
            // Up in a vertical list and left in a horizontal one bring the later items in.
            float along = vertical ? moved.y : -moved.x;
            SetPosition(dragStartPosition + along / length * scrollSensitivity);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            ScrollTo(Mathf.RoundToInt(position), snapDuration);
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
