// Stand-in for the Unity engine (UnityEngine.EventSystems): event data types, written for this project's scripts.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty here, while Unity's AbstractEventData holds the used flag with Use() and Reset().
    /// </summary>
    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left is defined here; Unity's InputButton also has Right and Middle.
        /// </summary>
        public enum InputButton { Left = 0 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            position = new Vector2(0f, 0f);
            delta = new Vector2(0f, 0f);
            pressPosition = new Vector2(0f, 0f);
            clickTime = 0f;
            clickCount = 0;
            scrollDelta = new Vector2(0f, 0f);
            useDragThreshold = true;
            dragging = false;
            button = InputButton.Left;
        }

        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
    }
}
