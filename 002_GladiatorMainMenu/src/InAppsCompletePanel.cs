/*
 * Reward card that displays an image, a caption and an optional ad-reward label, and closes by
 * deactivating itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppsCompletePanel : MonoBehaviour
{
    [SerializeField]
    private Button _checkButton;
    public Button CheckButton
    {
        get { return _checkButton; }
    }
    [SerializeField]
    private Image _inAppImage;
    [SerializeField]
    private Text _inAppText;
    [SerializeField]
    private GameObject _adRewardText;

    private void Awake()
    {
        // Falls back to the first child Button when none is assigned in the inspector.
        if (_checkButton == null)
        {
            _checkButton = GetComponentInChildren<Button>();
        }
    }
    private void OnEnable()
    {
        // CurrentGoldShower stays frozen for exactly as long as the panel is enabled; OnDisable
        // releases it.
        CurrentGoldShower.Frozen = true;
    }
    private void OnDisable()
    {
        CurrentGoldShower.Frozen = false;
    }
    public void ShowInAppCard(Sprite sprite, string text, bool ad = false)
    {
        _inAppImage.sprite = sprite;
        _inAppText.text = text;
        _adRewardText.SetActive(ad);
    }
    public void CloseCard()
    {
        gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
    }
}
