/*
 * State shared by the scroll-direction example's cells: the selected index and a callback for a
 * pressed cell.
 */
using System;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03ScrollViewContext
    {
        public int SelectedIndex;
        public Action<Example03ScrollViewCell> OnPressedCell;
    }
}
