/*
 * Keeps a player's game data in PlayFab. It logs in through one of several identity providers,
 * loads user data, statistics and title data into an adapter, and sends back only values whose
 * hash differs from the one stored locally. Static entry points forward to one shared instance, so
 * every caller shares the connection state, adapter, promise timer and last login result.
 * InitializeAndConnect must run first, because loading and saving use the adapter it sets, and
 * Update must be driven for the login timeout to fire. After a successful login, GameData.OnSaved
 * and PlayerDataManager.OnChangeData both call SaveData, and any connection check made while
 * disconnected may start a throttled reconnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Game.Framework.Systems;
using JetBrains.Annotations;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public class CloudSaver
{
    /// <summary>
    /// Simple singleton instance. Just use <![CDATA[CloudSaver.Instance]]> to access the saver object.
    /// </summary>
    public static readonly CloudSaver Instance = new CloudSaver();

    /// <summary>
    /// Minimum time that has to pass between two saves.
    /// </summary>
    public static float SaveTimeout { get; set; } = 0.5f;

    /// <summary>
    /// Last time that the player has saved the game.
    /// </summary>
    private float _lastSavedTime = float.NegativeInfinity;

    /// <summary>
    /// PlayerPrefs key of the playFab data version saved in previous session of the app.
    /// </summary>
	private const string _prefsDataVersionKey = "PlayFabDataVersion";

    /// <summary>
    /// Current connection state with playFab server.
    /// </summary>
    private ConnectingState connectionState = ConnectingState.disconnected;

    /// <summary>
    /// A unique id for this player
    /// </summary>
    public static String PlayFabId { get; private set; }

    /// <summary>
    /// A global event triggered when the user has successfully logged in to playFab
    /// </summary>
    public static event Action OnConnectedToPlayFab;

    /// <summary>
    /// A global event triggered when the login to playfab got any error.
    /// </summary>
    public static event Action<PlayFabError> OnFailedToConnectToPlayfab;

    /// <summary>
    /// Adapter to playfab server. Manages which data we should send and where to get it.
    /// </summary>
    private ICloudSaverAdapter _adapter;

    /// <summary>
    /// Sets the adapter and starts the login in one call; onSuccess runs after PlayFabId is stored,
    /// while onFail receives either the login error or the timeout exception.
    /// </summary>
    public static void InitializeAndConnect(ICloudSaverAdapter adapter, CloudSaveType cloudSaveType, Action onSuccess, System.Action<Exception> onFail = null)
    {
        Instance.Initiallize(adapter);
        Instance.ConnectToPlayfab(cloudSaveType, onSuccess, onFail);
    }

    public static void LoadData(Action onFinished)
    {
        Instance.LoadDataPrivate(onFinished);
    }
    
    public static void LoadAppData(Action onFinished)
    {
        Instance.LoadAppDataPrivate(onFinished);
    }

    /// <summary>
    /// This is the handler that login subscribes to the game-data change events, so it can run
    /// often; SaveDataPrivate throttles it.
    /// </summary>
    public static void SaveData()
    {
        Instance.SaveDataPrivate();
    }

    /// <summary>
    /// Reading this property has a side effect: when disconnected it may start a new login. That
    /// login sets the state to connecting right away, so this same read still returns false.
    /// </summary>
    public bool IsConnectedToPlayfab
    {
        get
        {
            if (connectionState == ConnectingState.disconnected) TryToConnectAgain();
            return connectionState == ConnectingState.connected;
        }
    }

    /// <summary>
    /// Unscaled time before which TryToConnectAgain refuses; connectionTimeOut is the gap in
    /// seconds added after each attempt.
    /// </summary>
    private float nextConnectionTime = 0;
    private float connectionTimeOut = 1;

    /// <summary>
    /// A null adapter falls back to GameDataCloudSaverAdapter. The promise timer is created only
    /// once, so calling this again keeps pending timeouts alive.
    /// </summary>
    public void Initiallize(ICloudSaverAdapter adapter)
    {
        if (adapter != null)
        {
            _adapter = adapter;
        }
        else
        {
            Debug.Log("[CloudSaver] No external adapter was found, using default.");
            _adapter = new GameDataCloudSaverAdapter();
        }

        if (promiseTimer == null)
        {
            promiseTimer = new PromiseTimer();
        }
    }

    /// <summary>
    /// Seconds counted on the promise timer, which advances only through Update, not by wall-clock
    /// time.
    /// </summary>
    private float loginTimeOut = 10;

    /// <summary>
    /// Races the login against a rejection scheduled on the timer, and whichever settles first
    /// decides the result. With loginTimeOut 10, a login answered after 3 s wins and the later
    /// rejection has no effect; if there is no answer after 10 s of Update time, the timeout
    /// exception goes to onFail.
    /// </summary>
    public void ConnectToPlayfab(CloudSaveType cloudSaveType, Action onSuccess, System.Action<Exception> onFail)
    {
        Action<LoginResult> OnSuccess = (loginResult) =>
        {
            // PlayFabId is assigned only here, once the race has resolved.
            PlayFabId = loginResult.PlayFabId;
            if (onSuccess != null) onSuccess.Invoke();
        };

        // Login may hand back an already settled promise: rejected while connecting or for
        // DontCloudSave, or resolved with the cached result when already connected.
        IPromise<LoginResult> loginPromise = Login(cloudSaveType);
        Promise<LoginResult> timeout = new Promise<LoginResult>();
        // The callback only fires when Update(deltaTime) has pushed the timer past loginTimeOut;
        // without Update calls the timeout never happens.
        IPromise delayTimeout = promiseTimer.WaitFor(loginTimeOut).Then(() =>
        {
            Exception exception = new Exception("[CloudSaver] Got timed out while connecting to PlayFab");
            timeout.Reject(exception);
        });

        Promise<LoginResult>.Race(loginPromise, timeout).Then((loginResult) =>
            {
                if (OnSuccess != null) OnSuccess.Invoke(loginResult);
            }, (exception) =>
            {
                Debug.LogError(exception.Message);
                if (onFail != null) onFail.Invoke(exception);
            }
        );
    }

    public void Update(float deltaTime)
    {
        if (promiseTimer != null)
        {
            promiseTimer.Update(deltaTime);
        }
    }

    /// <summary>
    /// Allows at most one attempt per connectionTimeOut of unscaled time. For example, an attempt
    /// at t=5.0 sets the next allowed time to 6.0, so a call at 5.4 only logs and returns. Retries
    /// always use the Android device ID and pass no callbacks.
    /// </summary>
    private void TryToConnectAgain()
    {
        if (connectionState == ConnectingState.disconnected)
        {
            if (Time.unscaledTime < nextConnectionTime)
            {
                Debug.Log($"[CloudSaver] Sorry, cant connect so frequently. Next connection try is allowed in {nextConnectionTime - Time.unscaledTime}");
                return;
            }

            nextConnectionTime = Time.unscaledTime + connectionTimeOut;
            ConnectToPlayfab(CloudSaveType.AndroidDeviceId, null, null);
        }
    }

    /// <summary>
    /// Moves the state from disconnected to connecting, and the provider callbacks then move it to
    /// connected or back to disconnected.
    /// </summary>
    [NotNull]
    private IPromise<LoginResult> Login(CloudSaveType loginType)
    {
        Debug.Log("[CloudSaver] Connecting to PlayFab...");
        switch (connectionState)
        {
            case ConnectingState.disconnected:
                connectionState = ConnectingState.connecting;
                break;
            // A second request while one is pending is rejected without touching the state, so the
            // pending login can still complete normally.
            case ConnectingState.connecting:
                Exception exception = new InvalidOperationException("[CloudSaver] Trying to connect while connecting. Aborting second connection request.");
                return Promise<LoginResult>.Rejected(exception);
            // Replays the cached result instead of logging in again.
            case ConnectingState.connected:
                Debug.LogWarning("[CloudSaver] Trying to login when already logged in. Launch success with last login result.");
                return Promise<LoginResult>.Resolved(lastLoginResult);
        }

        Promise<LoginResult> promise = new Promise<LoginResult>();
        Action<LoginResult> OnSuccess = (loginResult) =>
        {
            connectionState = ConnectingState.connected;
            lastLoginResult = loginResult;
            // Autosave starts here: from now on both change events call SaveData.
            GameData.OnSaved += SaveData;
            PlayerDataManager.OnChangeData += SaveData;
            if (OnConnectedToPlayFab != null) OnConnectedToPlayFab.Invoke();
            promise.Resolve(loginResult);
        };

        Action<PlayFabError> OnFail = (error) =>
        {
            // Going back to disconnected lets the next IsConnectedToPlayfab read trigger a
            // throttled retry.
            connectionState = ConnectingState.disconnected;
            if (OnFailedToConnectToPlayfab != null) OnFailedToConnectToPlayfab.Invoke(error);
            Exception exception = new Exception(error.GenerateErrorReport());
            promise.Reject(exception);
        };

        switch (loginType)
        {
            case CloudSaveType.DontCloudSave:
                // Undoes the connecting state that was set above before the login type was known.
                connectionState = ConnectingState.disconnected;
                return Promise<LoginResult>.Rejected(new InvalidOperationException("[CloudSaver] Cloud saving is off. Not logging in."));
            case CloudSaveType.AppleGameCenter:
                LoginWithGameCenter(OnSuccess, OnFail);
                break;
            case CloudSaveType.AndroidDeviceId:
                LoginWithAndroidDeviceID(OnSuccess, OnFail);
                break;
            case CloudSaveType.GooglePlayGames:
                LoginWithGoogleAccount(OnSuccess, OnFail);
                break;
            case CloudSaveType.TestEditorId:
                LoginWithDummyAccount(OnSuccess, OnFail);
                break;
        }

        return promise;
    }

    /// <summary>
    /// Uses the Social local user's id; CreateAccount makes PlayFab create a new account when none
    /// is linked yet.
    /// </summary>
    void LoginWithGameCenter(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
        var request = new LoginWithGameCenterRequest
        {
            PlayerId = Social.localUser.id,
            CreateAccount = true
        };

        PlayFabClientAPI.LoginWithGameCenter(request, (result) =>
        {
            Debug.Log("[CloudSaver] Connected to PlayFab by GameCenter");
            SetTitleDisplayNameIfEmpty(PlayFabId, Social.localUser.userName);
            if (onSuccess != null) onSuccess.Invoke(result);
        }, (error) =>
        {
            Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
            Debug.Log(error.GenerateErrorReport());
            if (onFail != null) onFail.Invoke(error);
        });
    }

    /// <summary>
    /// Logs in with the device's unique identifier. After success, a display name of "User" plus
    /// Random.Range(0, 10000), such as "User4821", is assigned only if the account has none.
    /// </summary>
    void LoginWithAndroidDeviceID(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
        var request = new LoginWithAndroidDeviceIDRequest
        {
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        };

        PlayFabClientAPI.LoginWithAndroidDeviceID(request, (result) =>
        {
            Debug.Log("[CloudSaver] Connected to PlayFab by device ID");
            if (onSuccess != null) onSuccess.Invoke(result);
            SetTitleDisplayNameIfEmpty(result.PlayFabId, "User" + UnityEngine.Random.Range(0, 10000));
        }, (error) =>
        {
            Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
            Debug.Log(error.GenerateErrorReport());
            if (onFail != null) onFail.Invoke(error);
        });
    }

    void LoginWithGoogleAccount(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
    }

    /// <summary>
    /// Sends the device identifier as a custom ID and only reads the existing display name instead
    /// of assigning one.
    /// </summary>
    void LoginWithDummyAccount(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
        var request = new LoginWithCustomIDRequest
        {
            CustomId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        };

        PlayFabClientAPI.LoginWithCustomID(request, (result) =>
        {
            Debug.Log("[CloudSaver] Connected to PlayFab by test account");
            GetTitleDisplayName(result.PlayFabId);
            if (onSuccess != null) onSuccess.Invoke(result);
        }, (error) =>
        {
            Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
            Debug.Log(error.GenerateErrorReport());
            if (onFail != null) onFail.Invoke(error);
        });
    }

    /// <summary>
    /// The user display name.
    /// Warning: Every user needs an individual name (like nick) 
    /// </summary>
    private string _displayName = String.Empty;
    /// <summary>
    /// Stays empty until a name query or name update succeeds.
    /// </summary>
    public static string DisplayName{
        get{
            return Instance._displayName;
        }
    }

    /// <summary>
    /// Stores the title display name from the account info before calling OnSuccess, so callers see
    /// _displayName already overwritten, possibly with an empty value.
    /// </summary>
    private void GetTitleDisplayName([NotNull]string playFabId, Action<GetAccountInfoResult> OnSuccess = null, Action<PlayFabError> OnFail = null)
    {
        var nameRequest = new GetAccountInfoRequest()
        {
            PlayFabId = playFabId
        };

        PlayFabClientAPI.GetAccountInfo(nameRequest, (res) =>
        {
            _displayName = res.AccountInfo.TitleInfo.DisplayName;
            Debug.Log("[CloudSaver] Successfully got user display name: " + DisplayName);
            if (OnSuccess != null) OnSuccess.Invoke(res);
        }, (error) =>
        {
            Debug.Log("[CloudSaver] Got error acessing user name");
            Debug.Log(error.GenerateErrorReport());
            if (OnFail != null) OnFail.Invoke(error);
        });
    }

    /// <summary>
    /// Renames the logged-in player. The local name and the analytics event change only after the
    /// server accepts the new name.
    /// </summary>
    public static void SetDisplayName(string newName, Action<UpdateUserTitleDisplayNameResult> OnSuccess = null,
        Action<PlayFabError> OnFail = null)
    {
        // Trigger event only on  success to prevent errornous analytics
        var request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = newName
        };

        PlayFabClientAPI.UpdateUserTitleDisplayName(request,
            (UpdateUserTitleDisplayNameResult nameResult) =>
            {
                Instance._displayName = newName;
                MediatorUnityAnalytics.SendEvent("leaderboard_change_name", new Dictionary<string, object>());
                if ((OnSuccess != null)) OnSuccess.Invoke(nameResult);
            }, (error) =>
            {
                Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
                Debug.Log(error.GenerateErrorReport());
                if (OnFail != null) OnFail.Invoke(error);
            });
    }

    /// <summary>
    /// Works in two steps: it reads the account info, and only if the title name is null or empty
    /// it writes newName, so an existing name is kept. OnSuccess runs only when a rename happened,
    /// while OnFail covers both the read and the write.
    /// </summary>
    private void SetTitleDisplayNameIfEmpty([NotNull]string playFabId, string newName, Action<UpdateUserTitleDisplayNameResult> OnSuccess = null,
        Action<PlayFabError> OnFail = null)
    {
        var getUserRequest = new GetAccountInfoRequest()
        {
            PlayFabId = playFabId
        };

        Action<GetAccountInfoResult> onSuccess = (res) =>
        {
            if (string.IsNullOrEmpty(res.AccountInfo.TitleInfo.DisplayName))
            {
                var setUserRequest = new UpdateUserTitleDisplayNameRequest
                {
                    DisplayName = newName
                };

                PlayFabClientAPI.UpdateUserTitleDisplayName(setUserRequest,
                    (UpdateUserTitleDisplayNameResult nameResult) =>
                    {
                        // Takes the name echoed back by the server rather than the requested one.
                        _displayName = nameResult.DisplayName;
                        Debug.Log("[CloudSaver] Successfully set user display name: " + DisplayName);
                        if ((OnSuccess != null)) OnSuccess.Invoke(nameResult);
                    }, (error) =>
                    {
                        Debug.Log("[CloudSaver] Got error renaming user");
                        Debug.Log(error.GenerateErrorReport());
                        if (OnFail != null) OnFail.Invoke(error);
                    });
            }
            else
            {
                this._displayName = res.AccountInfo.TitleInfo.DisplayName;
            }
        };

        GetTitleDisplayName(playFabId, onSuccess, OnFail);
    }

    private PromiseTimer promiseTimer;
    /// <summary>
    /// Filled in on each successful login and replayed when Login is called while already
    /// connected.
    /// </summary>
    private LoginResult lastLoginResult;

    /// <summary>
    /// Sends two independent requests. onFinished is tied only to the user-data request, so the
    /// statistics may arrive after it has run.
    /// </summary>
    private void LoadDataPrivate(Action onFinished)
    {
        if (!IsConnectedToPlayfab)
        {
            // onFinished still runs here, so a chain of loads continues even without a connection.
            if (onFinished != null) onFinished();
            Debug.Log("[CloudSaver] Cant load data couse not connected to playFab");
            return;
        }

        // Getting user data
        var getUserDataRequest = new GetUserDataRequest()
        {
            Keys = null,
            IfChangedFromDataVersion = (uint) PlayerPrefs.GetInt(_prefsDataVersionKey)
        };

        // The request uses Keys = null to ask for all keys, and passes the data version stored
        // from the last load or save (0 if none). The server then returns data only when its
        // version is newer than that.
        PlayFabClientAPI.GetUserData(getUserDataRequest, (result) =>
        {
            // Remembers the returned version, so the next load can skip unchanged data.
            PlayerPrefs.SetInt(_prefsDataVersionKey, (int) result.DataVersion);
            
            Debug.Log("[CloudSaver] Loaded user data version " + result.DataVersion);
            _adapter.OnDataLoaded(result.Data);
            if (onFinished != null) onFinished();
        }, (error) =>
        {
            Debug.Log("[CloudSaver] Got error retrieving user data:");
            Debug.Log(error.GenerateErrorReport());
            if (onFinished != null) onFinished();
        });

        // Getting player statistic
        List<string> names = _adapter.GetStatisticsToSave().Select(p => p.Key).ToList();
        // Requests only the statistics the adapter knows how to save.
        var getUserStatisticRequest = new GetPlayerStatisticsRequest();
        getUserStatisticRequest.StatisticNames = names;

        PlayFabClientAPI.GetPlayerStatistics(getUserStatisticRequest, (result) =>
        {
            // ToDictionary throws on duplicate statistic names. That and any adapter failure are
            // only logged, and the load goes on.
            try
            {
                _adapter.OnStatisticsLoaded(result.Statistics.ToDictionary(x => x.StatisticName, x => x.Value));
            }
            catch(Exception)
            {
                Debug.LogWarning("Can't deserialize data from PlayFab");
            }

        }, (error) =>
        {
            Debug.Log("[CloudSaver] Got error retrieving user statistic:");
            Debug.Log(error.GenerateErrorReport());
        });
    }

    
    /// <summary>
    /// Loads the title data shared by every player. onFinished runs on every path, including null
    /// data and errors.
    /// </summary>
    private void LoadAppDataPrivate(Action onFinished)
    {
        if (!IsConnectedToPlayfab)
        {
            if (onFinished != null) onFinished();
            Debug.Log("[CloudSaver] Cant load data couse not connected to playFab");
            return;
        }
        
        // Getting title app data
        var getDataRequest = new GetTitleDataRequest();
        PlayFabClientAPI.GetTitleData(getDataRequest, result =>
        {
            if (result.Data != null)
            {
                _adapter.OnAppDataLoaded(result.Data);
                if (onFinished != null) onFinished();
            }
            else
            {
                Debug.Log("Title data is null.");
                if (onFinished != null) onFinished();
            }
        }, error =>
        {
            if (onFinished != null) onFinished();
            Debug.Log("Got error getting titleData:");
            Debug.Log(error.GenerateErrorReport());
        });
    }
    
    /// <summary>
    /// Runs its steps in order: connection check, throttle, changed private fields in batches,
    /// public data, then statistics.
    /// </summary>
    private void SaveDataPrivate()
    {
        if (!IsConnectedToPlayfab)
        {
            return;
        }

        // A call within SaveTimeout of the last save is dropped, not postponed. For example, with
        // a save at 10.0 and a timeout of 0.5, a call at 10.3 does nothing. The initial
        // NegativeInfinity lets the first save pass.
        if (Time.unscaledTime - _lastSavedTime < SaveTimeout) return;
        _lastSavedTime = Time.unscaledTime;

        // Keeps only the entries whose hash differs from the hash stored for that key after the
        // last successful save.
        var changedEntries = _adapter.GetDataToSave().Where(f => IsFieldChanged(f.Key, f.Value)).ToDictionary(p => p.Key, p => p.Value);

        // Sends at most nine keys per request, so 20 changed fields go as 9, 9 and 2. Removing
        // each batch's keys is what ends the loop.
        while (changedEntries.Any())
        {
            Dictionary<string, string> dataPart = new Dictionary<string, string>();

            foreach (var entry in changedEntries.Take(9))
            {
                dataPart.Add(entry.Key, entry.Value);
            }

            foreach (var key in dataPart.Keys)
            {
                changedEntries.Remove(key);
            }

            UpdateUserDataRequest updateUserDataRequest = new UpdateUserDataRequest()
            {
                Permission = UserDataPermission.Private,
                Data = dataPart
            };

            // Requests are not awaited, and each callback stores its own returned version, so the
            // last reply to arrive decides the stored version. Hashes are recorded only on
            // success, so failed fields count as changed and are retried on the next save.
            PlayFabClientAPI.UpdateUserData(updateUserDataRequest, (result) =>
            {
                PlayerPrefs.SetInt(_prefsDataVersionKey, (int) result.DataVersion);
                
                Debug.LogFormat("[CloudSaver] Saved {0} fields of user data version {1}", dataPart.Count, result.DataVersion);
                foreach (var entry in dataPart)
                {
                    SetFieldSavedValue(entry.Key, entry.Value);
                }
            }, (error) =>
            {
                Debug.Log("[CloudSaver] Got error saving user data:");
                Debug.Log(error.GenerateErrorReport());
            });
        }

        // Save public data
        var publicData = _adapter.GetPublicDataToSave();
        UpdateUserDataRequest updatePublicUserDataRequest = new UpdateUserDataRequest()
        {
            Permission = UserDataPermission.Public,
            Data = publicData
        };

        // Public data is sent on every save that passes the throttle, with no change filter and no
        // batching.
        PlayFabClientAPI.UpdateUserData(updatePublicUserDataRequest, (result) =>
        {
            Debug.Log("[CloudSaver] Success update public data");
        }, (error) =>
        {
            Debug.Log("[CloudSaver] Got error saving user data:");
            Debug.Log(error.GenerateErrorReport());
        });

        SaveUserStatistics();
    }

    /// <summary>
    /// Statistics are compared through the hash of their string form, so an unchanged value sends
    /// no request at all.
    /// </summary>
    private void SaveUserStatistics()
    {
        // Filter changed entries
        var allStatistics = _adapter.GetStatisticsToSave()
            .Where(f => IsFieldChanged(f.Key, f.Value.ToString())).ToDictionary(p => p.Key, p => p.Value);

        if (!allStatistics.Any())
        {
            return;
        }

        // This projection is lazy and is built only when ToList runs.
        var temp = allStatistics.Select(s => new StatisticUpdate()
        {
            StatisticName = s.Key,
            Value = s.Value
        });

        var request = new UpdatePlayerStatisticsRequest()
        {
            Statistics = temp.ToList()
        };

        PlayFabClientAPI.UpdatePlayerStatistics(request, (result) =>
        {
            // Hashes are stored only after success; on failure just the message is logged, so the
            // next save sends the same statistics again.
            foreach (var entry in allStatistics)
            {
                SetFieldSavedValue(entry.Key, entry.Value.ToString());
            }
        }, (error) =>
        {
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Compares current field save with hashed key in PlayerPrefs.
    /// </summary>
    private static bool IsFieldChanged(string field, string value)
    {
        // Compares the Base64 MD5 of the UTF-8 value with the string saved under "PfHash" plus the
        // field name. A field never saved reads as empty and therefore counts as changed.
        using (MD5 md5 = MD5.Create())
        {
            md5.Initialize();
            md5.ComputeHash(Encoding.UTF8.GetBytes(value));
            var hash = Convert.ToBase64String(md5.Hash);
            var last = PlayerPrefs.GetString("PfHash" + field, string.Empty);
            return hash != last;
        }
    }

    /// <summary>
    /// Writes hashed field to PlayerPrefs.
    /// </summary>
    /// <param name="field"></param>
    /// <param name="value"></param>
    private static void SetFieldSavedValue(string field, string value)
    {
        // Writes the hash in exactly the form IsFieldChanged reads, so the two methods must hash
        // the same way.
        using (MD5 md5 = MD5.Create())
        {
            md5.Initialize();
            md5.ComputeHash(Encoding.UTF8.GetBytes(value));
            var hash = Convert.ToBase64String(md5.Hash);
            PlayerPrefs.SetString("PfHash" + field, hash);
        }
    }
}
