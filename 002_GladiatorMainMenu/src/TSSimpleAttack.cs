/*
 * Tutorial step that teaches the attack. After one second it enables the time-scale limit, shows a
 * message and a tap hint on the attack button, and reveals the button. The first click lifts the
 * limit, hides the button and completes the step, and OnStepFinished then removes the listener and
 * destroys the hint.
 */
using System.Collections;
using BattleGenerator.Tutorial;
using DZTimeScale;
using UnityEngine;
using UnityEngine.UI;

public class TSSimpleAttack : TutorialStep
{
    [SerializeField]
    private ButtonClickHint _buttonClickHintPrefab;
    private TimeScaleLimitContainer _timeScaleLimit;

    private ButtonClickHint _buttonClickHintInstance;
    private Button _attackButton;

    protected override void OnStepStart()
    {
        _attackButton = FindObjectOfType<TutorialInitializer>().AttackButton;
        _timeScaleLimit = GetComponent<TimeScaleLimitContainer>();
        StartCoroutine(StartStepCoroutine());
    }

    IEnumerator StartStepCoroutine()
    {
        yield return new WaitForSeconds(1);
      
        _timeScaleLimit.enabled = true;
		MediatorUnityAnalytics.SendEvent("Tutorial_Step_Pause1", AnalyticEventOnBtnUp.dictionryForAnalityc);
        MessagesManager.ShowMessage(XLocalization.Get("tutorial00"));
        _buttonClickHintInstance = Instantiate(_buttonClickHintPrefab, FindObjectOfType<Canvas>().transform);
        _buttonClickHintInstance.Target = _attackButton.GetComponent<RectTransform>();
        _buttonClickHintInstance.TimeOnButton = 0.5f;
        _attackButton.gameObject.SetActive(true);
        // OnStepFinished removes this listener, so later clicks do not complete the step again.
        _attackButton.onClick.AddListener(AttackClick);
    }

    void AttackClick()
    {
        // Lifting the limit before StepCompleted restores normal time for the next step.
        _timeScaleLimit.enabled = false;
        _attackButton.gameObject.SetActive(false);
		MediatorUnityAnalytics.SendEvent("Tutorial_Step_Attack", AnalyticEventOnBtnUp.dictionryForAnalityc);
        StepCompleted();
    }

    protected override void  OnStepFinished()
    {
        MessagesManager.HideMessage();
        if (_attackButton != null)
        {
            _attackButton.onClick.RemoveListener(AttackClick);
        }
        // Null when the step ends before the coroutine has created the hint.
        if (_buttonClickHintInstance != null)
        {
            Destroy(_buttonClickHintInstance.gameObject);
        }
    }
}
