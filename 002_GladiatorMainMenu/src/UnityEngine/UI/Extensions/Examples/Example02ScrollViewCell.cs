/*
 * An example class of the Unity UI Extensions package (FancyScrollView examples).
 *
 * Cell of the drag example: shows its message, tints itself when it is the selected cell, and
 * reports a press of its button to the shared context. It moves down the view as the scroll
 * position runs from 0 to 1 (the base cell's layout).
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollViewCell : FancyScrollViewCell<Example02CellDto, Example02ScrollViewContext>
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

        public override void UpdateContent(Example02CellDto itemData)
        {
            message.text = itemData.Message;
            if (Context != null)
            {
                image.color = Context.SelectedIndex == DataIndex ? SelectedColor : NormalColor;
            }
        }
    }
}
