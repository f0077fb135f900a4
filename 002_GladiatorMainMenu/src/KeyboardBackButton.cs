/*
 * Makes the Escape key press the most recently enabled back button. A static field holds the
 * active button, and each instance remembers which button was active before it. Disabling the
 * active button restores that predecessor, so the instances behave like a stack with one link per
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboardBackButton : MonoBehaviour
{
    private Button _button;

    private static KeyboardBackButton _currentActiveButton;

    private KeyboardBackButton _previousActiveButton;

    public static KeyboardBackButton CurrentActiveBack
    {
        get
        {
            return _currentActiveButton;
        }
    }

    private void Start()
    {
        _button = GetComponent<Button>();
    }

    void Update()
    {
        if (_currentActiveButton == this && Input.GetKeyDown(KeyCode.Escape) && _button.interactable)
        {
            _button.onClick.Invoke();
        }
    }

    private void OnEnable()
    {
        // Re-enabling the button that is already active keeps its old previous link instead of
        // pointing it at itself.
        if (_currentActiveButton != this)
        {
            _previousActiveButton = _currentActiveButton;
            _currentActiveButton = this;
        }
        if (_currentActiveButton != null)
        {
            Debug.Log("CurrentActiveButton is under the " + _currentActiveButton.transform.root.name);
        }
        else
        {
            Debug.Log("CurrentActiveButton is null");
        }
    }

    private void OnDisable()
    {
        if (_currentActiveButton == this)
        {
            // Disabling a button that is not the active one leaves the active field and every link
            // unchanged.
            _currentActiveButton = _previousActiveButton;
            if (_currentActiveButton != null)
            {
                Debug.Log("CurrentActiveButton is under the " + _currentActiveButton.transform.root.name);
            }
            else
            {
                Debug.Log("CurrentActiveButton is null");
            }
        }
    }
}
