/*
 * Keeps at most one copy of the FPSCanvas prefab from Resources alive: Open creates it, Close
 * destroys it, and Unity's null check on the destroyed object lets Open create it again.
 */
using UnityEngine;

public class FPSCanvas : MonoBehaviour
{
    private const string CanvasName = "FPSCanvas";
    private static FPSCanvas _currentCanvas;

    public static void Open()
    {
        if (_currentCanvas == null)
        {
            _currentCanvas = Instantiate(Resources.Load<FPSCanvas>(CanvasName));
        }
    }

    public static void Close()
    {
        if (_currentCanvas != null)
            Destroy(_currentCanvas.gameObject);
    }
}
