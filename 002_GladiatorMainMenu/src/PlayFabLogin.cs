/*
 * Starts the cloud saver login, polls PlayFab server time every 10 seconds once connected, and
 * projects it forward with Unity's real-time clock. On the first successful time fetch, it gives
 * PlayerDataManager a server clock and starts per-second timer checks. It also loads five
 * leaderboard neighbours as tournament rivals, now and on every player data change. Only the first
 * instance persists. Later instances start their initializer without cloud save and destroy
 * themselves.
 */
using PeldaTia.Framework.Data.Models.Items;
using PeldaTia.Framework.Data.Profiles.Items;

using PlayFab;
using PlayFab.ClientModels;

using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class PlayFabLogin : MonoBehaviour
{
    public CloudSaverInitializer CurrentCloudSaverInitializer;

    public Text LogText;

    /// <summary>
    /// Server time at the last successful fetch, including the days offset. lastSavedTime holds
    /// realtimeSinceStartup at that moment.
    /// </summary>
    private static DateTime lastServerDateTime;

    [SerializeField]
    private int daysOffset;

    private static float lastSavedTime;

    public static PlayFabLogin instance;

    private const string TournamentDataKey = "tournamentData";
    private List<TournamentUserProfile> listEnemy;

    /// <summary>
    /// Adds the real time elapsed since the last fetch: server 12:00:00 fetched at 100 s and read
    /// at 130 s gives 12:00:30.
    /// </summary>
    public static DateTime ServerDateTime
    {
        get
        {
            return lastServerDateTime.AddSeconds(Time.realtimeSinceStartup - lastSavedTime);
        }
    }

    public void Start()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            // IsAuthenticated always returns false, so the first instance always logs in by device
            // id.
            if (!IsAuthenticated())
            {
                AuthPlayer();
            }
            else
            {
                if (CurrentCloudSaverInitializer)
                    CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.DontCloudSave);
                else
                {
                    Debug.Log("!!! Not found CurrentCloudSaverInitializer");
                }
            }
        }
        else
        {
            CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.DontCloudSave);
            Destroy(gameObject);
            return;
        }

        // Runs in the first instance's Start only. After the cloud saver connects, GetTime fires at
        // once and then every 10 seconds.
        CloudSaver.OnConnectedToPlayFab += () => InvokeRepeating("GetTime", 0f, 10f);
    }

    public void AuthPlayer()
    {
        CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.AndroidDeviceId);
    }

    public bool IsGameCenterAvailable()
    {
        return false;
    }

    public bool IsAuthenticated()
    {
        return false;
    }

    private void AuthenticationFinished(string log)
    {
        AddLog("Auth Success");
        AddLog(log);

        // A log of exactly "{}" selects Game Center cloud saving. Any other log disables cloud
        // saving.
        if (log.Equals("{}"))
        {
            if (CurrentCloudSaverInitializer)
            {
                CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.AppleGameCenter);
            }
        }
        else
        {
            if (CurrentCloudSaverInitializer)
            {
                CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.DontCloudSave);
            }
        }
    }

    private void GetCatalogHandler(GetCatalogItemsResult result)
    {
        foreach (var item in result.Catalog)
        {
            AddLog(item.DisplayName + " : " + item.Description);
        }
    }

    private void AddLog(string Text)
    {
        // Appends to the on-screen text only when it is assigned. The console always receives the
        // line.
        if (LogText)
            LogText.text += "\n" + Text;
        Debug.Log(Text);
    }

    public void GetTime()
    {
        // Polls before a PlayFab connection send no request.
        if (CloudSaver.Instance != null && CloudSaver.Instance.IsConnectedToPlayfab)
        {
            PlayFabClientAPI.GetTime(new GetTimeRequest(), OnGetTimeSuccess, OnGetTimeFailed);
        }
    }

    public void CheckTimers()
    {
        Game.Framework.Systems.PlayerDataManager.CheckTimers();
    }

    private void OnGetTimeSuccess(GetTimeResult result)
    {
        // With daysOffset 2, a server time of the 1st at 09:00 is stored as the 3rd at 09:00.
        lastServerDateTime = result.Time + TimeSpan.FromDays(daysOffset);
        lastSavedTime = Time.realtimeSinceStartup;

        // GetServerTime is null only before the first success, so this hookup runs once. Later
        // polls only refresh the snapshot.
        if (Game.Framework.Systems.PlayerDataManager.GetServerTime == null)
        {
            Game.Framework.Systems.PlayerDataManager.GetServerTime = () => ServerDateTime;

            // PlayerDataManager.CheckTimers then runs every second, starting one second from now.
            InvokeRepeating(nameof(CheckTimers), 1, 1);

            PlayerDataManagerOnOnChangeData();

            Game.Framework.Systems.PlayerDataManager.OnChangeData += PlayerDataManagerOnOnChangeData;
            // Data counts as loaded only once a server clock is available.
            Game.Framework.Systems.PlayerDataManager.IsDataLoaded = true;

            if (CloudSaver.Instance.IsConnectedToPlayfab)
            {
                Game.Framework.Systems.PlayerDataManager.CheckActualTournament();
            }
        }
    }

    private void PlayerDataManagerOnOnChangeData()
    {
        // Asks for five entries of the tournament statistic centred on the current player.
        var requestLeaderboard = new GetLeaderboardAroundPlayerRequest { MaxResultsCount = 5, StatisticName = "TournamentLeaderboard" };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(requestLeaderboard, result =>
        {
            // Rivals load only when exactly five entries come back. A shorter leaderboard leaves
            // them unchanged.
            if (result.Leaderboard.Count == 5)
            {
                // A new list is created for each change, and this change's five user data requests
                // add to it alone, in arrival order, even when a later change has begun.
                listEnemy = new List<TournamentUserProfile>();
                var enemies = listEnemy;
                foreach (var leaderboardPlayer in result.Leaderboard)
                {
                    var id = leaderboardPlayer.PlayFabId;

                    var requestGetUserData = new GetUserDataRequest
                    {
                        Keys = new List<string>()
                {
                    TournamentDataKey
                },
                        PlayFabId = id
                    };
                    PlayFabClientAPI.GetUserData(requestGetUserData, resultEntry =>
                    {
                        if (resultEntry.Data.ContainsKey(TournamentDataKey))
                        {
                            var data = Game.Framework.Systems.PlayerDataManager.DecompressString(resultEntry.Data[TournamentDataKey].Value);

                            if (!string.IsNullOrEmpty(data))
                            {
                                var player = Instantiate(ScriptableObject.CreateInstance<TournamentUserProfile>());
                                player.TournamentUserModel = JsonUtility.FromJson<TournamentUserModel>(data);
                                enemies.Add(player);
                                // The rivals are passed on only when all five players had
                                // non-empty tournament data. If any key is missing or empty, the
                                // count stays below five and no update happens.
                                if (enemies.Count == 5)
                                {
                                    Game.Framework.Systems.PlayerDataManager.SetEnemyTournamentUser(enemies);
                                }
                            }
                        }
                    }, null);
                }
            }
        }, error => { });
    }

    private void OnGetTimeFailed(PlayFabError error)
    {
        // The failure is only logged, and the previous snapshot remains. While connected, the next
        // 10-second poll retries.
        Debug.LogError($"[PlayFabLogin] Taking server time failed with error {error.ErrorMessage}");
    }
}
