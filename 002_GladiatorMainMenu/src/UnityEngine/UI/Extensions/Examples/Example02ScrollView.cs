/*
 * An example class of the Unity UI Extensions package (FancyScrollView examples).
 *
 * Drag example scroll view: follows its ScrollPositionController, takes a new list of cell data on
 * demand, and on a pressed cell selects it and scrolls it to the middle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollView : FancyScrollView<Example02CellDto, Example02ScrollViewContext>
    {
        [SerializeField] ScrollPositionController scrollPositionController = default;
        [SerializeField] float scrollToDuration = 0.4f;

        void Awake()
        {
            base.Awake();
            scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
            SetContext(new Example02ScrollViewContext { OnPressedCell = OnPressedCell });
        }

        public void UpdateData(List<Example02CellDto> data)
        {
            cellData = data;
            scrollPositionController.SetDataCount(cellData.Count);
            UpdateContents();
        }

        void OnPressedCell(Example02ScrollViewCell cell)
        {
            context.SelectedIndex = cell.DataIndex;
            scrollPositionController.ScrollTo(cell.DataIndex, scrollToDuration);
            UpdateContents();
        }
    }
}
