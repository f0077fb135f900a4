/*
 * Implements the loading screen. SwitchScene stores a target in a static field and loads the scene
 * at BattleAlfa's index, where this component then loads the target asynchronously. Activation
 * waits until cloud saves finish loading and GdprReady is set. Meanwhile the bar eases toward the
 * load progress and shows a marquee until the saver finishes. On the first run the field still
 * holds its initial BattleAlfa value, and Start treats that as application start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PrilaVo.AdvertisingManager;

public class SceneSwitcher : MonoBehaviour
{
    public static event Action<int> StartedLoadingScene;

    public ProgressBar LoadingProgress;
    public CloudSaverInitializer Saver;
    public bool GdprReady;

    private static Scene _sceneToSwitchTo = Scene.BattleAlfa;
    private AsyncOperation asyncLoad;
	
    public void Start()
    {
        // The initial value marks application start. After 0.3 s, Init picks the main menu or the
        // tutorial arena from the tutorial progress.
        if (_sceneToSwitchTo == Scene.BattleAlfa)
        {
			
            MediatorUnityAnalytics.SendEvent("Start_Application", AnalyticEventOnBtnUp.dictionryForAnalityc);
			Invoke ("Init", 0.3f);
			
            return;
        }


        if (StartedLoadingScene != null)
            StartedLoadingScene((int)_sceneToSwitchTo);

        asyncLoad = SceneManager.LoadSceneAsync((int)_sceneToSwitchTo);
        // Held back here and released in Update once both conditions hold.
        asyncLoad.allowSceneActivation = false;
        LoadingProgress.Marquee = false;
    }

    void Init()
    {
        if (GameData.GetGameData().TutorialProgress > 0)
            _sceneToSwitchTo = Scene.MainMenu;
        else
            _sceneToSwitchTo = Scene.TutorialArena;

        if (StartedLoadingScene != null)
            StartedLoadingScene((int)_sceneToSwitchTo);

        asyncLoad = SceneManager.LoadSceneAsync((int)_sceneToSwitchTo);
        asyncLoad.allowSceneActivation = false;
        LoadingProgress.Marquee = false;
    }

    void Update()
    {
        LoadingProgress.Marquee = !Saver.FinishedLoading;
        if (asyncLoad != null)
        {
            asyncLoad.allowSceneActivation = Saver.FinishedLoading && GdprReady;
            // At 60 fps this closes about 5% of the gap per frame; the cap at 1 lets a very long
            // frame jump straight to the target. Unity reports load progress up to 0.9 while
            // activation is held.
            float val = Time.deltaTime * 3;
            if (val > 1)
                val = 1;
            LoadingProgress.Progress += (asyncLoad.progress - LoadingProgress.Progress) * val;
        }
    }

    /// <summary>
    /// Scene values are used as build indices.
    /// </summary>
    public static void SwitchScene(Scene scene)
    {
        _sceneToSwitchTo = scene;
        SceneManager.LoadScene((int)Scene.BattleAlfa);
    }
}
