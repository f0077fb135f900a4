/*
 * Loops a fake tap over a UI element. It moves itself onto Target and plays the finger-down
 * animation, then tints the target button's image by its pressed color and optionally shows a
 * circle for TimeOnButton seconds. It then restores the color and plays finger-up. The waits use
 * unscaled real time, so the hint keeps moving while Time.timeScale is lowered.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickHint : MonoBehaviour
{
    public float        TimeOnButton = 0.5f;
    public RectTransform     Target;
    public bool         DrawCircle;

    [SerializeField]
    private Animator    _animator;
    [SerializeField]
    private GameObject  _circle;

    private RectTransform    _rectTransform;
    private Button      _targetButton;
    /// <summary>
    /// Image color captured in Start and restored after each tap and in OnDestroy.
    /// </summary>
    private Color       _buttonImageNormalColor;

    void    Start()
    {
        _rectTransform = GetComponent<RectTransform>();
        _rectTransform.position = Target.position;
        _targetButton = Target.GetComponent<Button>();
        if (_targetButton != null)
        {
            _buttonImageNormalColor = _targetButton.GetComponent<Image>().color;
        }
        StartCoroutine(WorkCoroutine());
    }

    IEnumerator WorkCoroutine()
    {
        while (true)
        {
            _animator.SetBool("down", true);
            yield return new WaitForSecondsRealtime(0.1f);

            // Waits until the animator is in FingerDown and has played it through once.
            while (!_animator.GetCurrentAnimatorStateInfo(0).IsName("FingerDown") || _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            {
                yield return new WaitForEndOfFrame();
            }

            if (_targetButton != null)
            {
                // Multiplies rather than assigns, so the tint keeps the image's own color.
                _targetButton.GetComponent<Image>().color *= _targetButton.colors.pressedColor;
            }
            if (DrawCircle)
            {
                _circle.SetActive(true);
            }
            yield return new WaitForSecondsRealtime(TimeOnButton);
            if (DrawCircle)
            {
                _circle.SetActive(false);
            }
            if (_targetButton != null)
            {
                _targetButton.GetComponent<Image>().color = _buttonImageNormalColor;
            }

            _animator.SetBool("down", false);
            yield return new WaitForSecondsRealtime(0.1f);

            while (!_animator.GetCurrentAnimatorStateInfo(0).IsName("FingerUp") || _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            {
                yield return new WaitForEndOfFrame();
            }
            // One second pause between taps.
            yield return new WaitForSecondsRealtime(1);
        }
    }

    void    OnDestroy()
    {
        // Without this, destroying the hint mid-tap would leave the button tinted.
        if (_targetButton != null && _targetButton.GetComponent<Image>() != null)
        {
            _targetButton.GetComponent<Image>().color = _buttonImageNormalColor;
        }
        StopAllCoroutines();
    }
}
