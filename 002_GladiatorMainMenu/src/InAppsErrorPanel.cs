/*
 * Error pop-up that fills its two texts from localization keys and destroys its own object when it
 * is closed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The purchase error pop-up: localized title and description, closed by its button
/// </summary>
public class InAppsErrorPanel : MonoBehaviour
{
    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private Text _descriptionText;
    [SerializeField]
    private Button _closeButton;

    private void Awake()
    {
        // The close button is optional; without it the panel closes only when OnClose is called
        // directly.
        if (_closeButton != null)
        {
            _closeButton.onClick.AddListener(OnClose);
        }
    }

    public void SetPanel(string titleKey, string descriptionKey, string productId = null)
    {
        _titleText.text = XLocalization.Get(titleKey);
        _descriptionText.text = XLocalization.Get(descriptionKey);
    }

    public void OnClose()
    {
        // Destroys the whole panel object, not just this component.
        Destroy(gameObject);
    }
}
