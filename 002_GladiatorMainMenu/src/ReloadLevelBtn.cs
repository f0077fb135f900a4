/*
 * Calls SceneSwitcher.SwitchScene with Scene.MainMenu when the Button on the same GameObject is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReloadLevelBtn : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        SceneSwitcher.SwitchScene(Scene.MainMenu);
    }
}
