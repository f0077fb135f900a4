/*
 * State shared by the drag example's cells: the selected index and a callback for a pressed cell.
 */
using System;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollViewContext
    {
        public int SelectedIndex;
        public Action<Example02ScrollViewCell> OnPressedCell;
    }
}
