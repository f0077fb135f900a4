/*
 * Shows a PlayFab leaderboard in the Unity UI and lets the player rename themselves. Start wires
 * the rename buttons, hides the player's own row and checks whether CloudSaver is connected; if it
 * is not, the spinner is shown and the component waits on CloudSaver's static connect or fail
 * events, detaching from both on whichever fires first. Once connected, it saves GameData and then
 * requests the top list and the player's own entry at the same time, joining them with
 * Promise.All. On success it rebuilds one child row per top entry and fills the player row. On
 * failure it clears the rows and shows an error dialog.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class BestScoreList : MonoBehaviour
{
    /// <summary>
    /// Sent as StatisticName in both leaderboard requests, so both results rank by the same
    /// statistic.
    /// </summary>
    public string StatisticName = "ArenaGloryLeaderboard";

    /// <summary>
    /// MaxResultsCount for the top-list request; OnLoaded instantiates one child row for each entry
    /// returned.
    /// </summary>
    public int MaxPlayers = 100;

    /// <summary>
    /// Must be assigned, because the Loading setter calls SetActive on it without a null check.
    /// </summary>
    public GameObject LoadingSpinner;
    /// <summary>
    /// Prefab that AddEntry clones under this object's transform, one per leaderboard entry.
    /// </summary>
    public BestScoreListItem BestScoreListItem;
    public GameObject LoginListItem;

    /// <summary>
    /// Both lists are written by the request callbacks and are read only after Promise.All has
    /// resolved.
    /// </summary>
    List<PlayerLeaderboardEntry> _aroundPlayerLeaderboard;
    List<PlayerLeaderboardEntry> _topLeaderboard;

    [SerializeField] private RectTransform _playerItem;
    [SerializeField] private Text _playerNameText;
    [SerializeField] private Text _playerStatsText;

    /// <summary>
    /// Applied to renameRequestErrorText when the name length check fails; only the colour changes,
    /// not the text.
    /// </summary>
    [SerializeField] private Color errorMessageColor = Color.red;

    /// <summary>
    /// Guards the static CloudSaver events so each handler is attached at most once, and lets
    /// unsubscribing be a no-op when nothing is attached.
    /// </summary>
    bool subscribed = false;
    bool loading = false;
    /// <summary>
    /// Setting this keeps the spinner's visibility in step with the flag.
    /// </summary>
    bool Loading
    {
        get
        {
            return loading;
        }
        set
        {
            loading = value;
            LoadingSpinner.SetActive(value);
        }
    }

    [SerializeField] private RectTransform renameRequestPanel;
    [SerializeField] private InputField renameInputField;
    [SerializeField] private Text renameRequestErrorText;
    [SerializeField] private Button renameRequestButton1;
    [SerializeField] private Button renameRequestButton2;
    [SerializeField] private Button renameConfirmButton;
    [SerializeField] private Button renameCancelButton;

    /// <summary>
    /// The player row starts hidden and is shown only once leaderboard data confirms the player's
    /// entry.
    /// </summary>
    void Start()
    {
        renameRequestButton1.onClick.AddListener(RenameRequest);
        renameRequestButton2.onClick.AddListener(RenameRequest);
        renameCancelButton.onClick.AddListener(RenameCancel);
        renameConfirmButton.onClick.AddListener(RenameConfirm);
        renameRequestPanel.gameObject.SetActive(false);

        HidePlayerStat();

        CheckConnectionToPlayfab();
    }

    /// <summary>
    /// The CloudSaver events are static, so leaving the handlers attached would keep delegates
    /// pointing at this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        UnsubscribeToConnection();
    }

    /// <summary>
    /// This is also the reload path after a successful rename.
    /// </summary>
    public void CheckConnectionToPlayfab()
    {
        if (!CloudSaver.Instance.IsConnectedToPlayfab)
        {
            Loading = true;
            SubscribeToConnection();
        }
        else
        {
            SaveStatistics();
            RequestLeaderboard();
        }
    }

    #region Connected to Playfab event

    /// <summary>
    /// Detaches first, so a later connect event cannot start a second load.
    /// </summary>
    void SuccessConnection()
    {
        UnsubscribeToConnection();

        SaveStatistics();

        RequestLeaderboard();
    }

    void FailedConnection(PlayFabError error)
    {
        UnsubscribeToConnection();

        OnError();
        HidePlayerStat();
    }

    void SubscribeToConnection()
    {
        if (!subscribed)
        {
            CloudSaver.OnConnectedToPlayFab += SuccessConnection;
            CloudSaver.OnFailedToConnectToPlayfab += FailedConnection;

            subscribed = true;
        }
    }

    void UnsubscribeToConnection()
    {
        if (subscribed)
        {
            CloudSaver.OnConnectedToPlayFab -= SuccessConnection;
            CloudSaver.OnFailedToConnectToPlayfab -= FailedConnection;

            subscribed = false;
        }
    }

    #endregion

    /// <summary>
    /// Called before every leaderboard request, so each request follows a GameData save.
    /// </summary>
    public void SaveStatistics()
    {
        GameData.GetGameData().Save();
    }
    
    /// <summary>
    /// Resets setPlayerData so the player row is written again. Both requests run at once:
    /// Promise.All resolves only when both resolve, and rejects on the first rejection, which goes
    /// to the error branch.
    /// </summary>
    public void RequestLeaderboard()
    {
        Loading = true;
        setPlayerData = false;

        GetLeaderboardRequest topLeaderboardLeaderboardRequest = new GetLeaderboardRequest
        {
            MaxResultsCount = MaxPlayers,
            StatisticName = StatisticName
        };

        var leaderBoardPromise = new Promise();
        PlayFabClientAPI.GetLeaderboard(topLeaderboardLeaderboardRequest, result =>
        {
            _topLeaderboard = result.Leaderboard;
            leaderBoardPromise.Resolve();
        },
        error =>
        {
            // Wraps PlayFab's error report in an Exception so the rejection carries readable text
            // for the Debug.LogError below.
            var excception = new Exception(error.GenerateErrorReport());
            leaderBoardPromise.Reject(excception);
        });

        var playerStatPromise = new Promise();
        // A result count of 1 around the player returns only the player's own entry.
        GetLeaderboardAroundPlayerRequest playerStatRequest = new GetLeaderboardAroundPlayerRequest
        {
            MaxResultsCount = 1,
            StatisticName = StatisticName
        };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(playerStatRequest, result =>
        {
            _aroundPlayerLeaderboard = result.Leaderboard;
            playerStatPromise.Resolve();
        },
        error =>
        {
            var excception = new Exception(error.GenerateErrorReport());
            playerStatPromise.Reject(excception);
        });

        // OnLoaded runs first: if the player appears in the top list, AddEntry sets setPlayerData
        // and OnPlayerDataLoaded does nothing. Otherwise the around-player entry is used. For
        // example, with MaxPlayers 100 and a player at zero-based position 249, the row reads
        // "250. Name".
        var waitPromise = Promise.All(leaderBoardPromise, playerStatPromise).Then(()=>
        {
            OnLoaded();
            OnPlayerDataLoaded();
        }, ex=>
        {
            Debug.LogError(ex.Message);
            OnError();
            HidePlayerStat();
        });

    }

    /// <summary>
    /// Marks that the player row has already been filled during the current load.
    /// </summary>
    bool setPlayerData = false;

    /// <summary>
    /// Position is zero-based, hence the +1: position 0 is shown as "1. Name".
    /// </summary>
    void OnPlayerDataLoaded()
    {
        if (!setPlayerData)
        {
            ShowPlayerStat();
            _playerNameText.text = string.Format("{0}. {1}", (_aroundPlayerLeaderboard[0].Position + 1).ToString(), _aroundPlayerLeaderboard[0].DisplayName);
            _playerStatsText.text = _aroundPlayerLeaderboard[0].StatValue.ToString();

            setPlayerData = true;
        }
    }

    void ShowPlayerStat()
    {
        _playerItem.gameObject.SetActive(true);
    }

    void HidePlayerStat()
    {
        _playerItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every child of this transform, meaning all rows AddEntry created. Unity defers
    /// Destroy to the end of the frame.
    /// </summary>
    void ClearLeaderBoard()
    {
        foreach (Transform item in transform)
        {
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// If the top list is null, it returns before clearing the rows or hiding the spinner.
    /// </summary>
    void OnLoaded()
    {
        if (_topLeaderboard == null)
            return;

        ClearLeaderBoard();
        foreach (var entry in _topLeaderboard)
        {
            AddEntry(entry);
        }

        Loading = false;
    }
    /// <summary>
    /// Writes "?. You" and the locally stored CurrentArenaGlory into the player row, stops the
    /// spinner and shows a localized internet-error dialog. Both callers then hide the player row.
    /// </summary>
    void OnError()
    {
        ClearLeaderBoard();

        _playerNameText.text = string.Format("?. {0}", "You");
        _playerStatsText.text = GameData.GetGameData().CurrentArenaGlory.ToString();
        Loading = false;

        MessagesManager.ShowDialog(XLocalization.Get("internetErrorTitle"), XLocalization.Get("in-apps-internet-description-v2"));
    }

    /// <summary>
    /// A row whose PlayFabId matches CloudSaver.PlayFabId also fills the separate player row.
    /// </summary>
    void AddEntry(PlayerLeaderboardEntry entry)
    {
        BestScoreListItem newEntry = Instantiate(BestScoreListItem, transform);
        newEntry.Init(entry);

        // Set our players stats
        if (entry.PlayFabId == CloudSaver.PlayFabId)
        {
            ShowPlayerStat();
            _playerNameText.text = string.Format("{0}. {1}", (entry.Position + 1).ToString(), entry.DisplayName);
            _playerStatsText.text = entry.StatValue.ToString();

            setPlayerData = true;
        }
    }

    #region Rename

    private void RenameRequest()
    {
        renameRequestPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the input so the panel reopens empty.
    /// </summary>
    private void RenameCancel()
    {
        renameRequestPanel.gameObject.SetActive(false);
        renameInputField.text = string.Empty;
    }

    /// <summary>
    /// Accepts lengths 3 to 25 inclusive. For example, "Al" (2 characters) only recolours the error
    /// text and leaves the panel open, while "Alex" (4) clears the list, shows the spinner and
    /// sends the new name. Success reloads through CheckConnectionToPlayfab; failure takes the
    /// error path.
    /// </summary>
    private void RenameConfirm()
    {
        if (renameInputField.text.Length < 3 || renameInputField.text.Length > 25)
        {
            renameRequestErrorText.color = errorMessageColor;
        }
        else
        {
            renameRequestPanel.gameObject.SetActive(false);
            
            ClearLeaderBoard();
            HidePlayerStat();
            Loading = true;

            CloudSaver.SetDisplayName(renameInputField.text, OnSuccess =>
            {
                CheckConnectionToPlayfab();
            }, OnFail =>
            {
                OnError();
                HidePlayerStat();
            });
        }
    }

    #endregion
}
