/*
 * Handles release of the pause menu button. Outside a battle it returns to the main menu. In a
 * battle whose result handler reports positive game progress, it sends a story analytics event and
 * returns to the main menu. Otherwise it only hides one configured set of objects and shows the
 * other.
 */
using BattleGenerator;
using UnityEngine;
using UnityEngine.EventSystems;

public class GamePauseMenuBtn : MonoBehaviour, IPointerUpHandler
{
    [SerializeField]
    private GameObject[] _hideElements = new GameObject[0];
    [SerializeField]
    private GameObject[] _showElements = new GameObject[0];

    public void OnPointerUp(PointerEventData eventData)
    {
        if (StaticBattleGenerator.CurrentBattleParams == null)
            SceneSwitcher.SwitchScene(Scene.MainMenu);
        else if (StaticBattleGenerator.CurrentBattleParams.ResultHandler.GameProgress > 0)
            OnUpStoryLogic();
        else
            OnUpDeathMatchLogic();
    }

    private void OnUpStoryLogic()
    {
        // The event name uses the next progress number: progress 4 gives "Menu_Story_5".
        string analyticIndex = "Menu_Story_" + (GameData.GetGameData().CurrentProgress + 1);
        MediatorUnityAnalytics.SendEvent(analyticIndex, AnalyticEventOnBtnUp.dictionryForAnalityc);
        SceneSwitcher.SwitchScene(Scene.MainMenu);
    }

    private void OnUpDeathMatchLogic()
    {
        foreach (GameObject go in _hideElements)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in _showElements)
        {
            go.SetActive(true);
        }
    }
}
