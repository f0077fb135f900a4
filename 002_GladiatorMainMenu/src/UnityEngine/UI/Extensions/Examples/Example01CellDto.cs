/*
 * Data for one cell of the basic example scroll view, holding a single message string.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01CellDto
    {
        public string Message;
    }
}
