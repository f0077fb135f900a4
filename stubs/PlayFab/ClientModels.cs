// Stand-in for the PlayFab SDK (PlayFab.ClientModels): the request and result models the game sends and reads.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission { Private, Public }

    public class LoginWithAndroidDeviceIDRequest { public string AndroidDeviceId; public bool? CreateAccount; }
    public class LoginWithCustomIDRequest { public string CustomId; public bool? CreateAccount; }
    public class LoginWithGameCenterRequest { public string PlayerId; public bool? CreateAccount; }
    public class LoginResult { public string PlayFabId; }

    public class GetAccountInfoRequest { public string PlayFabId; }
    public class GetAccountInfoResult { public UserAccountInfo AccountInfo; }
    public class UserAccountInfo { public UserTitleInfo TitleInfo; }
    public class UserTitleInfo { public string DisplayName; }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }

    public class GetUserDataRequest { public List<string> Keys; public string PlayFabId; public uint? IfChangedFromDataVersion; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; public uint DataVersion; }
    public class UserDataRecord { public string Value; public UserDataPermission? Permission; }
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; public UserDataPermission? Permission; }
    public class UpdateUserDataResult { public uint DataVersion; }

    public class GetPlayerStatisticsRequest { public List<string> StatisticNames; }
    public class GetPlayerStatisticsResult { public List<StatisticValue> Statistics; }
    public class StatisticValue { public string StatisticName; public int Value; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }
    public class StatisticUpdate { public string StatisticName; public int Value; }

    public class GetLeaderboardRequest { public string StatisticName; public int? MaxResultsCount; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetLeaderboardAroundPlayerRequest { public string StatisticName; public int? MaxResultsCount; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class PlayerLeaderboardEntry { public string PlayFabId; public string DisplayName; public int StatValue; public int Position; }

    public class GetTitleDataRequest { }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }
    public class GetTimeRequest { }
    public class GetTimeResult { public DateTime Time; }
    public class GetCatalogItemsResult { public List<CatalogItem> Catalog; }
    public class CatalogItem { public string DisplayName; public string Description; }
}
