/*
 * Watches layer 0 of the Animator and raises OnTextShown on the first frame its current state
 * passes 0.95 normalized time; textShown is never reset, so the event fires once per component.
 */
using System;
using UnityEngine;

public class TextAnimatorController : MonoBehaviour
{
    public event Action OnTextShown;

    private Animator animator;
    private bool textShown;

    private void Start()
    {
        InitAnimator();
    }

    private void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && !textShown)
        {
            textShown = true;
            OnTextShown?.Invoke();
        }
    }

    private void InitAnimator()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }
}
