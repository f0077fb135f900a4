// Stand-in for the PrilaVo advertising manager (rewarded videos over Unity Ads): a plain stand-in. A rewarded video
// is ready while VideoReady is set and the device is online; a shown video ends on the next frame with Result
// (Finished by default), and only a finished video calls the completion callback.
// Shape: AdsEventAdapter (using PrilaVo) names AdvertisingManager.UnityPlacementIDs and AdsManager, five files
// (using PrilaVo.AdvertisingManager) name UnityPlacementIDs and AdsManager. So AdsManager and the placement enum
// (nested in class AdvertisingManager) are global, and namespace PrilaVo.AdvertisingManager holds UnityPlacementIDs
// as constants of that same enum.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public static class AdvertisingManager
{
    public enum UnityPlacementIDs { rewardedVideo, noMoneyDM, recoveryAfterDeath, getBooster }
}

public class AdsManager
{
    public static bool VideoReady = true;
    public static ShowResult Result = ShowResult.Finished;

    static readonly AdsManager instance = new AdsManager();
    public static AdsManager Instance { get { return instance; } }

    public static bool IsInternetConection() { return Application.internetReachability != NetworkReachability.NotReachable; }
    public static bool IsReadyRewardedVideoStatic(AdvertisingManager.UnityPlacementIDs placement) { return instance.IsReadyRewardedVideo(placement); }

    public bool IsReadyRewardedVideo(AdvertisingManager.UnityPlacementIDs placement) { return VideoReady && IsInternetConection(); }

    public void ShowRewardedVideo(Action onCompleted, AdvertisingManager.UnityPlacementIDs placement)
    {
        if (!IsReadyRewardedVideo(placement)) return;
        var result = Result;
        AdsRunner.Later(() => { if (result == ShowResult.Finished && onCompleted != null) onCompleted(); });
    }
}

// Hidden object that ends shown videos on the next frame.
internal class AdsRunner : MonoBehaviour
{
    static AdsRunner runner;
    readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

    internal static void Later(Action action)
    {
        if (runner == null)
        {
            var go = new GameObject("~AdsRunner");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdsRunner>();
        }
        runner.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    void Update()
    {
        var due = pending.FindAll(p => p.Key < Time.frameCount);
        pending.RemoveAll(p => p.Key < Time.frameCount);
        foreach (var entry in due) entry.Value();
    }
}

namespace PrilaVo.AdvertisingManager
{
    public static class UnityPlacementIDs
    {
        public const global::AdvertisingManager.UnityPlacementIDs rewardedVideo = global::AdvertisingManager.UnityPlacementIDs.rewardedVideo;
        public const global::AdvertisingManager.UnityPlacementIDs noMoneyDM = global::AdvertisingManager.UnityPlacementIDs.noMoneyDM;
        public const global::AdvertisingManager.UnityPlacementIDs recoveryAfterDeath = global::AdvertisingManager.UnityPlacementIDs.recoveryAfterDeath;
        public const global::AdvertisingManager.UnityPlacementIDs getBooster = global::AdvertisingManager.UnityPlacementIDs.getBooster;
    }
}
