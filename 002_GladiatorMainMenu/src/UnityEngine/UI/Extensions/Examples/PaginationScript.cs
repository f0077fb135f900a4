/*
 * A click on this object makes the assigned HorizontalScrollSnap go to the screen numbered Page;
 * with no snap assigned, the click does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions.Examples
{
    /// <summary>
    /// Simple pagination script to use in conjection with horizontalScrollSnap that jumps when a pagination button is clicked.  
    /// </summary>
    public class PaginationScript : MonoBehaviour, IPointerClickHandler
    {
        // This is called when clicking on the buttons for navigation.
        public HorizontalScrollSnap hss;

        /// <summary>
        /// Screen index passed to GoToScreen for this button.
        /// </summary>
        public int Page;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (hss != null)
            {
                hss.GoToScreen(Page);
            }
        }
    }
}
