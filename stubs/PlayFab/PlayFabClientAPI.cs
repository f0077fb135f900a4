// Stand-in for the PlayFab SDK (PlayFab.PlayFabClientAPI): the client calls the game makes, answered by the local
// server stand-in (PlayFabServer.cs) on the next frame through the result or the error callback.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LoginWithAndroidDeviceID", s => s.Login("AndroidDevice", request.AndroidDeviceId, request.CreateAccount), resultCallback, errorCallback, false);
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LoginWithCustomID", s => s.Login("Custom", request.CustomId, request.CreateAccount), resultCallback, errorCallback, false);
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LoginWithGameCenter", s => s.Login("GameCenter", request.PlayerId, request.CreateAccount), resultCallback, errorCallback, false);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetAccountInfo", s => s.GetAccountInfo(request.PlayFabId), resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UpdateUserTitleDisplayName", s => s.SetDisplayName(request.DisplayName), resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetUserData", s => s.GetUserData(request.Keys, request.PlayFabId, request.IfChangedFromDataVersion), resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UpdateUserData", s => s.UpdateUserData(request.Data, request.Permission), resultCallback, errorCallback);
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetPlayerStatistics", s => s.GetStatistics(request.StatisticNames), resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UpdatePlayerStatistics", s => s.UpdateStatistics(request.Statistics), resultCallback, errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetLeaderboard", s => new GetLeaderboardResult { Leaderboard = s.Leaderboard(request.StatisticName, request.MaxResultsCount) }, resultCallback, errorCallback);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetLeaderboardAroundPlayer", s => new GetLeaderboardAroundPlayerResult { Leaderboard = s.AroundPlayer(request.StatisticName, request.MaxResultsCount) }, resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetTitleData", s => new GetTitleDataResult { Data = new Dictionary<string, string>(s.Store.TitleData) }, resultCallback, errorCallback);
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetTime", s => new GetTimeResult { Time = DateTime.UtcNow }, resultCallback, errorCallback);
        }

        // The server does the work when asked; the answer is handed over on the next frame.
        static void Call<T>(string api, Func<PlayFabServer, T> work, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin = true)
        {
            var server = PlayFabServer.Current;
            T result = default(T);
            PlayFabError error = null;
            if (!server.Reachable) error = new PlayFabError(api, "ServiceUnavailable: Cannot connect to the PlayFab server");
            else if (needsLogin && !server.LoggedIn) error = new PlayFabError(api, "NotAuthenticated: Must be logged in to call this method");
            else
            {
                try { result = work(server); }
                catch (PlayFabRefusal refusal) { error = new PlayFabError(api, refusal.Message); }
            }
            PlayFabHttp.Post(() =>
            {
                if (error == null) resultCallback?.Invoke(result);
                else errorCallback?.Invoke(error);
            });
        }
    }
}
