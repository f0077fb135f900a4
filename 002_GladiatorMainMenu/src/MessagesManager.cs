/*
 * Static facade over one scene object that shows toast messages, one- and two-button dialogs, and
 * reward cards. Every public static call first spawns the MessagesManager prefab from Resources if
 * no instance is registered, relying on that copy's Awake to set _instance before it is used.
 * OnDestroy clears the instance so the next call spawns a new one. Each dialog call resets the
 * three button listeners to CloseDialog before adding its own callbacks, so a new dialog discards
 * the previous dialog's handlers. A delayed hide runs as a coroutine, which a newly shown message
 * cancels.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessagesManager : MonoBehaviour
{
    /// <summary>
    /// Registered in Awake and cleared in OnDestroy; the last copy to run Awake wins.
    /// </summary>
    private static MessagesManager _instance;
    [SerializeField]
    private RectTransform _message;
    [SerializeField]
    private Text _content;
    [SerializeField]
    private RectTransform _primarySpot;
    [SerializeField]
    private RectTransform _secondarySpot;
    [SerializeField]
    private RectTransform _dialog;
    [SerializeField]
    private Text _dialogTitle;
    [SerializeField]
    private Text _dialogContent;
    [SerializeField]
    private Text _dialogButtonText;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private Button _dialogOKButton;
    [SerializeField]
    private Button _dialogCancelButton;
    [SerializeField]
    private GameObject _btnsPanelClose;
    [SerializeField]
    private GameObject _btnsPanelChoose;
    [SerializeField]
    private InAppsCompletePanel _panelShowReward;

    private void Awake()
    {
        _instance = this;
    }
    private void OnDestroy()
    {
        _instance = null;
    }

    private static void SpawnInstance()
    {
        var prefab = Resources.Load("MessagesManager");
        Instantiate(prefab);
    }

    private void AddCloseListenersToCommandButtons()
    {
        okButton.onClick.AddListener(CloseDialog);
        _dialogOKButton.onClick.AddListener(CloseDialog);
        _dialogCancelButton.onClick.AddListener(CloseDialog);
    }
    private void ClearListenersFromCommandButtons()
    {
        okButton.onClick.RemoveAllListeners();
        _dialogOKButton.onClick.RemoveAllListeners();
        _dialogCancelButton.onClick.RemoveAllListeners();
    }

    public static void ShowReward(Sprite sprite, string text, bool ad = false)
    {
        if (_instance == null)
        {
            SpawnInstance();
        }
        // Activated before filling; InAppsCompletePanel freezes the gold display while it is
        // enabled.
        _instance._panelShowReward.gameObject.SetActive(true);
        _instance._panelShowReward.ShowInAppCard(sprite, text, ad);
    }
    public static void ShowMessage(string text)
    {
        if (_instance == null)
        {
            SpawnInstance();
        }

        _instance.ShowMessagePrivate(text);
    }
    public static void SetMessageSpot(MessageSpot messageSpot)
    {
        if (_instance == null)
        {
            SpawnInstance();
        }
        switch (messageSpot)
        {
            case MessageSpot.Primary:
                // worldPositionStays is false, so the message keeps its local layout relative to
                // the new spot. Values outside the enum throw.
                _instance._message.SetParent(_instance._primarySpot, false);
                break;
            case MessageSpot.Secondary:
                _instance._message.SetParent(_instance._secondarySpot, false);
                break;
            default:
                throw new ArgumentOutOfRangeException("messageSpot", messageSpot, null);
        }
    }
    public static void HideMessage(float delayInSeconds = 0f)
    {
        if (_instance == null)
        {
            SpawnInstance();
        }
        // Delays under 0.01 s hide at once; longer ones start HideMessageCoroutine on the
        // instance.
        if (delayInSeconds < 0.01f)
        {
            _instance._message.gameObject.SetActive(false);
        }
        else
        {
            _instance.StartCoroutine(_instance.HideMessageCoroutine(delayInSeconds));
        }
    }

    public static void ShowDialog(string title, string content)
    {
        // Uses the localized purchaseOkeyButton text as the single button label.
        ShowDialog(title, content, XLocalization.Get("purchaseOkeyButton"));
    }
    public static void ShowDialog(string title, string content, string buttonText)
    {
        if (_instance == null)
        {
            SpawnInstance();
        }
        _instance.ShowDialogPrivate(title, content, buttonText);
    }
    public static void ShowDialog(string title, string content, string buttonOKText, Action callback)
    {
        if (_instance == null)
        {
            SpawnInstance();
        }
        _instance.ShowDialogPrivate(title, content, buttonOKText, callback);
    }

    public static void ShowDialog(string title, string content, string buttonOKText, string buttonCancelText, Action<bool> callback)
    {
        if (_instance == null)
        {
            SpawnInstance();
        }
        _instance.ShowDialogPrivate(title, content, buttonOKText, buttonCancelText, callback);
    }
    public void CloseDialog()
    {
        _dialog.gameObject.SetActive(false);
    }

    private void ShowMessagePrivate(string text)
    {
        _content.text = text;
        _message.gameObject.SetActive(true);
        // Stops any pending delayed hide so it cannot close the message just shown.
        StopAllCoroutines();
    }
    private void ShowDialogPrivate(string title, string content, string buttonText)
    {
        // Clearing first stops listeners piling up across dialogs; CloseDialog then becomes the
        // first listener on every button.
        ClearListenersFromCommandButtons();
        AddCloseListenersToCommandButtons();
        _dialogTitle.text = title;
        _dialogContent.text = content;
        _dialogButtonText.text = buttonText;
        _dialog.gameObject.SetActive(true);
        _btnsPanelClose.SetActive(true);
        _btnsPanelChoose.SetActive(false);
    }
    private void ShowDialogPrivate(string title, string content, string buttonOKText, Action callback)
    {
        ShowDialogPrivate(title, content, buttonOKText);
        // Runs after CloseDialog, so the dialog is already hidden when the callback fires.
        okButton.onClick.AddListener(() => { callback(); });
    }
    private void ShowDialogPrivate(string title, string content, string buttonOKText, string buttonCancelText, Action<bool> callback)
    {
        // The base call also writes buttonOKText into _dialogButtonText and shows the one-button
        // panel, which is then swapped for the two-button panel below.
        ShowDialogPrivate(title, content, buttonOKText);
        _dialogCancelButton.GetComponentInChildren<Text>().text = buttonCancelText;
        _dialogOKButton.GetComponentInChildren<Text>().text = buttonOKText;
        // Cancel reports false and OK reports true, each after CloseDialog has run.
        _dialogCancelButton.onClick.AddListener(() => { callback(false); });
        _dialogOKButton.onClick.AddListener(() => { callback(true); });
        _btnsPanelClose.SetActive(false);
        _btnsPanelChoose.SetActive(true);
    }
    private IEnumerator HideMessageCoroutine(float delayInSeconds)
    {
        yield return new WaitForSeconds(delayInSeconds);
        _message.gameObject.SetActive(false);
    }

    public enum MessageSpot
    {
        Primary,
        Secondary,
    }
}
