/*
 * Pops up a purchase panel beside a stat row that lacks gold, showing the shortfall and publishing
 * it as InAppsManager.difficitGold; a click outside the panel hides it and sets that value back to
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterParamsInAppPanel : MonoBehaviour
{
    public static CharacterParamsInAppPanel Instance;

    [SerializeField]
    private GameObject _inAppPanel;

    [SerializeField]
    private Text _amountText;

    [SerializeField]
    private Sprite _noMoneyButtonActive;

    [SerializeField]
    private Sprite _noMoneyButtonInactive;

    private Image _noMoneyButton;
    private float _uncloseableTime;

    private void OnEnable()
    {
        Instance = this;
        Hide();
    }

    private void Update()
    {
        if (InAppsManager.Instance != null)
        {
            // While an in-app manager exists the timer is held at 0.3 seconds, so outside clicks
            // are ignored during it and for 0.3 seconds after it is gone.
            _uncloseableTime = 0.3f;
        }

        if (_uncloseableTime > 0)
        {
            _uncloseableTime -= Time.deltaTime;
        }

        if (_uncloseableTime <= 0 && Input.GetMouseButtonDown(0) && !IsMouseInsidePanel())
        {
            Hide();
        }
    }

    bool IsMouseInsidePanel()
    {
        var r = ((RectTransform)_inAppPanel.transform).rect;
        // Input.mousePosition is treated as a world point and moved into the panel's local space
        // to test against its rect.
        var mousePosLoc = _inAppPanel.transform.worldToLocalMatrix.MultiplyPoint(Input.mousePosition);
        return r.Contains(mousePosLoc);
    }

    public void Show(Vector2 position, int goldAmount, Image noMoneyButton)
    {
        InAppsManager.difficitGold = goldAmount;
        // The previously highlighted button is reverted first, so only the latest one shows the
        // active sprite.
        if (_noMoneyButton != null)
        {
            _noMoneyButton.sprite = _noMoneyButtonInactive;
        }

        _noMoneyButton = noMoneyButton;
        noMoneyButton.sprite = _noMoneyButtonActive;

        // Only the vertical position follows the row; x stays where the panel was laid out.
        Vector3 inAppPanelPos = _inAppPanel.GetComponent<RectTransform>().position;
        inAppPanelPos.y = position.y;
        _inAppPanel.GetComponent<RectTransform>().position = inAppPanelPos;
        _amountText.text = goldAmount.ToString();
        _inAppPanel.SetActive(true);
    }

    private void Hide()
    {
        InAppsManager.difficitGold = 0;
        if (_noMoneyButton != null)
        {
            _noMoneyButton.sprite = _noMoneyButtonInactive;
        }

        _inAppPanel.SetActive(false);
    }
}
