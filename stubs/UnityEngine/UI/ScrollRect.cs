// Stand-in for the Unity engine (UnityEngine.UI): ScrollRect, written for this project's scripts.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        float m_Horizontal, m_Vertical;

        public RectTransform content { get; set; }
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float horizontalNormalizedPosition { get { return m_Horizontal; } set { SetNormalizedPosition(value, 0); } }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(m_Horizontal, m_Vertical); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (movementType == MovementType.Clamped) value = Math.Clamp(value, 0f, 1f);
            if ((axis == 0 ? m_Horizontal : m_Vertical) == value) return;
            // Unity's ScrollRect moves content to match; this stub only stores the value and
            // raises onValueChanged.
            if (axis == 0) m_Horizontal = value; else m_Vertical = value;
            onValueChanged.Invoke(normalizedPosition);
        }

        protected override void OnDisable() { velocity = new Vector2(0f, 0f); base.OnDisable(); }
    }
}
