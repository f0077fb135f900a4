/*
 * Tutorial step that teaches a dodge. It finds the player and an enemy Human, has the enemy attack
 * after three seconds, enables the time-scale limit, and shows a message with a swipe hint over
 * the move joystick. The first horizontal joystick push past 0.3 lifts the limit, hides the
 * joystick and makes the player dodge that way; the step completes one second later. The enemy is
 * kept at full health throughout.
 */
using System.Collections;
using AdapterRPGtoTPC;
using BattleGenerator.Tutorial;
using DZ_RPG_Engine;
using DZTimeScale;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TSEvade : TutorialStep
{
    [SerializeField]
    private JoystickSwipeHint _joystickSwipeHintPrefab;
    private TimeScaleLimitContainer _timeScaleLimit;

    private JoystickSwipeHint _joystickSwipeHintInstance;
    private GameObject _blockJoystick;
    private Human _enemy;
    private HumanCharacter _enemyCharacter;
    private Human _player;
    private bool _evadeNextFrame;
    private bool _evadeNextFrameLeft;

    private float _cooldownToAttack = 2;

    protected override void OnStepStart()
    {
        // If several non-player Humans exist, the last one found becomes the enemy.
        foreach (var intObj in InteractiveObject.GetAll())
        {
            Human hum = intObj as Human;
            if (hum != null && !hum.ObjTransform.GetComponent<HumanAdapter>().HumanRpgObject.ControlledByPlayer)
            {
                _enemy = hum;
                _enemyCharacter = hum.ObjTransform.GetComponent<HumanAdapter>().HumanRpgObject;
            }
            if (hum != null && hum.ObjTransform.GetComponent<HumanAdapter>().HumanRpgObject.ControlledByPlayer)
            {
                _player = hum;
            }
        }
        _blockJoystick = FindObjectOfType<TutorialInitializer>().MoveJoystick;
        _timeScaleLimit = GetComponent<TimeScaleLimitContainer>();
        StartCoroutine(StartStepCoroutine());
    }

    IEnumerator StartStepCoroutine()
    {
        yield return new WaitForSeconds(3);
        _enemy.Actions.Attacks.AnyAttack.StartAction();
        yield return new WaitForSeconds(0.2f);

		MediatorUnityAnalytics.SendEvent("Tutorial_Step_Pause2", AnalyticEventOnBtnUp.dictionryForAnalityc);
        _timeScaleLimit.enabled = true;

        // Unscaled wait, so a lowered Time.timeScale does not stretch it.
        yield return new WaitForSecondsRealtime(0.5f);
        MessagesManager.ShowMessage(XLocalization.Get("tutorial01"));
        _joystickSwipeHintInstance = Instantiate(_joystickSwipeHintPrefab, FindObjectOfType<Canvas>().transform);
        // Takes element 1 of the joystick's RectTransforms rather than the joystick object's own
        // at element 0.
        _joystickSwipeHintInstance.Target = _blockJoystick.GetComponentsInChildren<RectTransform>()[1];
        _blockJoystick.gameObject.SetActive(true);
    }

    protected override void  OnStepFinished()
    {
        MessagesManager.HideMessage();
        StopAllCoroutines();
    }

    protected override void OnStepUpdate(float deltaTime)
    {
        // Refilled every frame, so the enemy cannot die during this step.
        _enemyCharacter.CurrentHealth = _enemyCharacter.MaxHealth;
        if (_evadeNextFrame)
        {
            DoEvade(_evadeNextFrameLeft);
        }
        // Hiding the joystick also makes this branch run only once.
        if (_blockJoystick.gameObject.activeSelf && Mathf.Abs(CrossPlatformInputManager.GetAxis("Horizontal")) > 0.3f)
        {
            _timeScaleLimit.enabled = false;
            _blockJoystick.gameObject.SetActive(false);
            DoEvade(CrossPlatformInputManager.GetAxis("Horizontal") < 0);
            MessagesManager.HideMessage();
			MediatorUnityAnalytics.SendEvent("Tutorial_Step_Avoid", AnalyticEventOnBtnUp.dictionryForAnalityc);
            // The hint is destroyed here because OnStepFinished only hides the message and stops
            // coroutines.
            Destroy(_joystickSwipeHintInstance.gameObject);
            Invoke("StepCompleted", 1);
        }
    }

    void    DoEvade(bool left)
    {
        // If the move action is not ready, the dodge is queued with its side and retried each
        // frame from OnStepUpdate.
        if (_player.Actions.Moving.Move != null)
        {
            if (left)
            {
                _player.Actions.Moving.Move.DodgeToLeft();
            }
            else
            {
                _player.Actions.Moving.Move.DodgeToRight();
            }
            _evadeNextFrame = false;
        }
        else
        {
            _evadeNextFrame = true;
            _evadeNextFrameLeft = left;
        }
    }
}
