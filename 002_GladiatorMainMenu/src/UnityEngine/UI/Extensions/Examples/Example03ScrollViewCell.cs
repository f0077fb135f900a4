/*
 * An example class of the Unity UI Extensions package (FancyScrollView examples).
 *
 * Cell of the scroll-direction example: shows its message, tints itself when it is the selected
 * cell, reports a press of its button to the shared context, and moves across the view from left
 * to right as the scroll position runs from 0 to 1.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03ScrollViewCell : FancyScrollViewCell<Example03CellDto, Example03ScrollViewContext>
    {
        [SerializeField] Text message = default;
        [SerializeField] Image image = default;
        [SerializeField] Button button = default;

        static readonly Color SelectedColor = new Color32(0, 255, 255, 100);
        static readonly Color NormalColor = new Color32(255, 255, 255, 77);

        void Awake()
        {
            button.onClick.AddListener(() => Context.OnPressedCell(this));
        }

        public override void UpdateContent(Example03CellDto itemData)
        {
            message.text = itemData.Message;
            if (Context != null)
            {
                image.color = Context.SelectedIndex == DataIndex ? SelectedColor : NormalColor;
            }
        }

        public override void UpdatePosition(float position)
        {
            var area = transform.parent as RectTransform;
            float length = area != null ? area.rect.width : 0f;
            var p = transform.localPosition;
            transform.localPosition = new Vector3((position - 0.5f) * length, p.y, p.z);
        }
    }
}
