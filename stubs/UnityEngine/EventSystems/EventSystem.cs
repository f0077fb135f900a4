// Stand-in for the Unity engine (UnityEngine.EventSystems): EventSystem, written for this project's scripts.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
            set
            {
                // Unity logs an error for an unlisted event system; this stub puts it first.
                int index = s_EventSystems.IndexOf(value);
                if (index > 0) { s_EventSystems.RemoveAt(index); s_EventSystems.Insert(0, value); }
                else if (index < 0 && value != null) s_EventSystems.Insert(0, value);
            }
        }

        GameObject m_CurrentSelected;
        bool m_SelectionGuard;
        BaseEventData m_DummyData;

        public bool pointerOverGameObject = false;
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        /// <summary>
        /// Reads the public field, while Unity asks the current input module.
        /// </summary>
        public bool IsPointerOverGameObject() { return pointerOverGameObject; }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, m_DummyData ??= new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A selection already under way makes this return silently; Unity logs an error first.
            if (m_SelectionGuard || selected == m_CurrentSelected) return;
            m_SelectionGuard = true;
            try
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_SelectionGuard = false; }
        }

        protected override void OnEnable() { base.OnEnable(); if (!s_EventSystems.Contains(this)) s_EventSystems.Add(this); }
        protected override void OnDisable() { s_EventSystems.Remove(this); base.OnDisable(); }
        protected override void Start() { base.Start(); if (firstSelectedGameObject != null && m_CurrentSelected == null) SetSelectedGameObject(firstSelectedGameObject); }
    }
}
