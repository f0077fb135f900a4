// Stand-in for the Unity engine (UnityEngine.UI): Selectable and ColorBlock, written for this project's scripts.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock { get; } = new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f),
            pressedColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f),
            selectedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f),
            disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f,
        };
    }

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        bool m_Interactable = true;
        bool hasSelection;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                var es = EventSystem.current;
                if (!value && es != null && gameObject != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
                EvaluateAndTransitionToSelectionState();
            }
        }

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic { get; set; }

        /// <summary>
        /// Unity also reports Highlighted and Pressed from pointer events; this stub has no pointer
        /// handlers, so it never does.
        /// </summary>
        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (hasSelection) return SelectionState.Selected;
                return SelectionState.Normal;
            }
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.interactable) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }

        protected override void Awake() { base.Awake(); if (targetGraphic == null) targetGraphic = GetComponent<Graphic>(); }
        protected override void OnEnable() { base.OnEnable(); var es = EventSystem.current; if (es != null && es.currentSelectedGameObject == gameObject) hasSelection = true; DoStateTransition(currentSelectionState, true); }
        protected override void OnDisable() { hasSelection = false; DoStateTransition(currentSelectionState, true); base.OnDisable(); }

        /// <summary>
        /// This is empty here, whereas Unity applies the state through its transition, by default
        /// tinting targetGraphic from colors; so colors never reach the graphic in this stub.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
        void EvaluateAndTransitionToSelectionState() { if (IsActive()) DoStateTransition(currentSelectionState, false); }

        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; EvaluateAndTransitionToSelectionState(); }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; EvaluateAndTransitionToSelectionState(); }
    }
}
