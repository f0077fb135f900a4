/*
 * Example scroll view that follows its ScrollPositionController's position updates and takes a new
 * list of cell data on demand.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01ScrollView : FancyScrollView<Example01CellDto>
    {
        [SerializeField] ScrollPositionController scrollPositionController = default;

        void Awake()
        {
            base.Awake();
            scrollPositionController.OnUpdatePosition
                .AddListener(UpdatePosition);
        }

        public void UpdateData(List<Example01CellDto> data)
        {
            cellData = data;

            // The controller receives the new count before the contents are updated from the
            // replaced list.
            scrollPositionController.SetDataCount(cellData.Count);
            UpdateContents();
        }
    }

}
