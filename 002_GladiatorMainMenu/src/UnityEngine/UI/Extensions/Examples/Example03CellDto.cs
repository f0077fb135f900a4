/*
 * Data for one cell of the scroll-direction example, holding a single message string.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03CellDto
    {
        public string Message;
    }
}
