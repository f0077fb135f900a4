/*
 * Loops a swipe hint over Target: after a pause, the animated child is flipped 180 degrees and
 * this object slides right from Target's position, then it is put back after another pause.
 */
using System.Collections;
using UnityEngine;

public class JoystickSwipeHint : MonoBehaviour
{
    public float        TimeOnSide = 0.5f;
    public RectTransform     Target;

    private RectTransform    _rectTransform;
	private Color       _buttonImageNormalColor;
    private Animator    _animator;
    private Canvas _canvas;

    void    Start()
    {
        _rectTransform = GetComponent<RectTransform>();
        _rectTransform.position = Target.position;
        _animator = GetComponentInChildren<Animator>();
        _canvas = FindObjectOfType<Canvas>();

        StartCoroutine(WorkCoroutine());
    }

    IEnumerator WorkCoroutine()
    {
        while (true)
        {
            _animator.enabled = false;
            yield return new WaitForSecondsRealtime(TimeOnSide);
            _animator.enabled = true;
            _animator.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 180);
            _animator.SetTrigger("reset");
            // i runs from 0 to -1 at two units per unscaled second, so the slide takes half a
            // second. It ends half of Target's width to the right, scaled to screen pixels by the
            // canvas: width 200 at scale 1.5 ends 150 pixels over.
            for (float i = 0; i > -1; i -= Time.unscaledDeltaTime * 2)
            {
                float x = -i * Target.rect.width * _canvas.scaleFactor * 0.5f;
                _rectTransform.position = Target.position + new Vector3(x, 0, 0);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSecondsRealtime(TimeOnSide);
            _animator.gameObject.transform.localRotation = Quaternion.identity;
            _rectTransform.position = Target.position;
        }
    }

    void    OnDestroy()
    {
        StopAllCoroutines();
    }
}
