/*
 * Each click of the attached Button asks MainMenuManager to go back one window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPrevMenuBtn : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => GladiatorMainMenu.MainMenuManager.Inst.ShowPrevWindow());
    }
}
