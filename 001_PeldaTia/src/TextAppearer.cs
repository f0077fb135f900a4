/*
 * Keeps a Text hidden from Awake until the referenced TextAnimatorController raises OnTextShown,
 * then shows it. The handler is removed in OnDestroy, so the controller's event no longer calls
 * into this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAppearer : MonoBehaviour
{
    [SerializeField] private TextAnimatorController textAnimatorController;
    [SerializeField] private Text textToShowAfterAnimation;

    private void Awake()
    {
        textToShowAfterAnimation.enabled = false;
        Subscribe();
    }

    private void Subscribe()
    {
        textAnimatorController.OnTextShown += ShowText;
    }

    private void ShowText()
    {
        textToShowAfterAnimation.enabled = true;
    }

    private void Unsubscribe()
    {
        textAnimatorController.OnTextShown -= ShowText;
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }
}
