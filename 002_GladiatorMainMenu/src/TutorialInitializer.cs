using BattleGenerator.Tutorial;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle tutorial of the first launch: holds the HUD controls its steps show, runs the steps one after
/// another and, when the last is done, marks the tutorial passed and goes on to the main menu
/// </summary>
public class TutorialInitializer : MonoBehaviour
{
    public GameObject MoveJoystick;
    public Button AttackButton;

    [SerializeField]
    private TutorialStep[] _steps = new TutorialStep[0];

    private int _currentStep = -1;

    private void Start()
    {
        NextStep();
    }

    private void NextStep()
    {
        _currentStep++;
        if (_currentStep < _steps.Length)
        {
            _steps[_currentStep].Completed += OnStepCompleted;
            _steps[_currentStep].StartStep();
        }
        else
        {
            GameData.GetGameData().TutorialProgress = 1;
            GameData.GetGameData().Save();
            SceneSwitcher.SwitchScene(Scene.MainMenu);
        }
    }

    private void OnStepCompleted(TutorialStep step)
    {
        step.Completed -= OnStepCompleted;
        NextStep();
    }
}
