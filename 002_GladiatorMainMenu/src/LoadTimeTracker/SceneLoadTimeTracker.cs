/*
 * Times scene loads and reports them to analytics. When SceneSwitcher announces a load, the start
 * time is stored and a one-shot sceneLoaded handler is attached. When the scene arrives, the
 * elapsed seconds are folded into a saved average and sent as an event named by build index and
 * duration bucket. One instance survives scene changes as the shared Instance, and losing
 * application focus drops a pending measurement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LoadTimeTracker
{
    public class SceneLoadTimeTracker : MonoBehaviour
    {
        /// <summary>
        /// Set by the first tracker to be enabled; any later copy removes its component in OnEnable
        /// and never subscribes.
        /// </summary>
        public static SceneLoadTimeTracker Instance;

        private const string _averageAccurateLoadTimeKey = "AverageAccurateLoadTime";
        private DateTime _accurateStartLoadingTime;
        private float _accurateLoadingTime;
        private float _averageAccurateLoadTime;
        private bool _subscribed;

        /// <summary>
        /// Kept in PlayerPrefs, so it persists across sessions; it reads -1 when nothing has been
        /// saved, which FixAccurateLoadTime treats as having no sample yet.
        /// </summary>
        public float AverageAccurateLoadTime
        {
            get { return PlayerPrefs.GetFloat(_averageAccurateLoadTimeKey, -1); }
            set
            {
                PlayerPrefs.SetFloat(_averageAccurateLoadTimeKey, value);
                _averageAccurateLoadTime = value;
            }
        }

        private void OnEnable()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(this);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            SceneSwitcher.StartedLoadingScene += OnStartedLoadingScene;
        }

        private void OnStartedLoadingScene(int sceneBuildIndex)
        {
            SetStartLoadingTime();
        }

        /// <summary>
        /// Detaches the pending handler when focus is lost, so a load that finishes after that is
        /// neither timed nor reported, since elapsed time is taken from the wall clock.
        /// </summary>
        private void OnApplicationFocus(bool newFocusValue)
        {
            if (!newFocusValue)
            {
                if (_subscribed)
                {
                    SceneManager.sceneLoaded -= OnSceneLoaded;
                    _subscribed = false;
                }
            }
        }

        /// <summary>
        /// Public so a load can be timed without going through SceneSwitcher; the _subscribed flag
        /// keeps the handler attached only once, and a second call before the load finishes only
        /// moves the start time to the later call.
        /// </summary>
        public void SetStartLoadingTime()
        {
            _accurateStartLoadingTime = DateTime.Now;
            if (!_subscribed)
            {
                SceneManager.sceneLoaded += OnSceneLoaded;
                _subscribed = true;
            }
        }

        /// <summary>
        /// Handles only the first scene loaded after the start mark, then detaches itself at the
        /// end.
        /// </summary>
        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            _accurateLoadingTime = (float)(DateTime.Now - _accurateStartLoadingTime).TotalSeconds;
            FixAccurateLoadTime(_accurateLoadingTime);

            var param = new Dictionary<string, object>
            {
                {"accurateLoadingTime", _accurateLoadingTime},
                {"sceneBuildIndex", scene.buildIndex},
                {"sceneName", scene.name}
            };

            // Buckets are open below and closed above, so exactly 2.0 s goes to Is1-2sec and 2.01
            // s goes to Is2-3sec; the ranges do not overlap, so at most one event is sent per
            // load.
            if (_accurateLoadingTime > 0 && _accurateLoadingTime <= 1)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is0-1sec", param);

            if (_accurateLoadingTime > 1 && _accurateLoadingTime <= 2)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is1-2sec", param);

            if (_accurateLoadingTime > 2 && _accurateLoadingTime <= 3)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is2-3sec", param);

            if (_accurateLoadingTime > 3 && _accurateLoadingTime <= 4)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is3-4sec", param);

            if (_accurateLoadingTime > 4 && _accurateLoadingTime <= 5)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is4-5sec", param);

            if (_accurateLoadingTime > 5 && _accurateLoadingTime <= 7)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is5-7sec", param);

            if (_accurateLoadingTime > 7 && _accurateLoadingTime <= 10)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is7-10sec", param);

            if (_accurateLoadingTime > 10 && _accurateLoadingTime <= 15)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is10-15sec", param);

            if (_accurateLoadingTime > 15)
                MediatorUnityAnalytics.SendEvent($"loadingScene{scene.buildIndex}Is15+sec", param);

            if (_subscribed)
            {
                SceneManager.sceneLoaded -= OnSceneLoaded;
                _subscribed = false;
            }
        }

        public void SetAccurateLoadTime(float newAccurateTime)
        {
            AverageAccurateLoadTime = newAccurateTime;
        }

        /// <summary>
        /// Negative times are ignored. The first sample, detected by the -1 default, is stored as
        /// it is. After that each new time is averaged with the saved value, e.g. saved 4 and new 2
        /// give 3, so older loads count for less each time.
        /// </summary>
        private void FixAccurateLoadTime(float newAccurateLoadTime)
        {
            if (newAccurateLoadTime < 0) return;

            if (AverageAccurateLoadTime < 0) SetAccurateLoadTime(newAccurateLoadTime);
            else AverageAccurateLoadTime = (AverageAccurateLoadTime + newAccurateLoadTime) / 2;
        }

        /// <summary>
        /// Only the active Instance subscribed in OnEnable, so only it unsubscribes here.
        /// </summary>
        private void OnDisable()
        {
            if (Instance == this)
            {
                SceneSwitcher.StartedLoadingScene -= OnStartedLoadingScene;
            }
        }
    }
}
