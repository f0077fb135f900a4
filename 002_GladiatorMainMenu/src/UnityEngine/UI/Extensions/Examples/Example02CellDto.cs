/*
 * Data for one cell of the drag example, holding a single message string.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02CellDto
    {
        public string Message;
    }
}
