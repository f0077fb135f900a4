// Stand-in for the Unity engine (UnityEngine.UI): Slider and Scrollbar, written for this project's scripts.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public virtual float value { get { return m_Value; } set { Set(value, true); } }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            // Unity's Slider clamps to minValue..maxValue and can round to whole numbers; this
            // stub always clamps to 0..1.
            float newValue = Math.Clamp(input, 0f, 1f);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) onValueChanged.Invoke(newValue);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        float m_Value;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float old = value;
            m_Value = Math.Clamp(input, 0f, 1f);
            if (old == value) return;
            if (sendCallback) onValueChanged.Invoke(value);
        }
    }
}
