/*
 * Exposes FPSCanvas Open and Close as public parameterless instance methods that can be invoked by
 * reflection.
 */
using UnityEngine;

public class ManagableFPSCanvasAdapter : MonoBehaviour
{
    public void ShowFPS()
    {
        FPSCanvas.Open();
    }

    public void HideFPS()
    {
        FPSCanvas.Close();
    }
}
