/*
 * Runs a single-mode scene load while filling a UI image with its progress, and holds the new
 * scene back until the player presses Space. For the Real progress type, each LoadScene overload
 * starts a coroutine that waits a second, starts the load with activation disabled and polls it
 * every frame. The current operation lives in one shared field, so an overlapping load overwrites
 * it. Separately, every scene loaded while this component is subscribed becomes the active scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PeldaTia.Features.UI
{
    [DisallowMultipleComponent]
    public class SceneLoader : MonoBlueprint
    {

        [UnityEngine.SerializeField]
        private ProgressTypes progressType;
        [UnityEngine.SerializeField]
        private Image loader;

        private AsyncOperation async;

        protected override void GetReferences()
        {
            // Falls back to the child path Loading, then Loader, when no image was assigned in the
            // inspector.
            if (!loader)
            {
                loader = transform.Find("Loading").Find("Loader").GetComponent<Image>();
            }
        }

        public void LoadScene()
        {
            switch (progressType)
            {
                case ProgressTypes.Fake:

                    break;
                case ProgressTypes.Real:

                    // The parameterless overload always loads build index 1.
                    StartCoroutine(LoadSceneWithRealProgress(1));

                    break;
            }
        }

        public void LoadScene(int sceneIndex)
        {
            switch (progressType)
            {
                case ProgressTypes.Fake:

                    break;
                case ProgressTypes.Real:

                    StartCoroutine(LoadSceneWithRealProgress(sceneIndex));

                    break;
            }
        }

        public void LoadScene(string sceneName)
        {
            switch (progressType)
            {
                case ProgressTypes.Fake:

                    break;
                case ProgressTypes.Real:

                    StartCoroutine(LoadSceneWithRealProgress(sceneName));

                    break;
            }
        }

        public void UnloadScene(string sceneName)
        {
            StartCoroutine(UnloadSceneCoroutine(sceneName));
        }

        private IEnumerator UnloadSceneCoroutine(string sceneName)
        {
            AsyncOperation async = SceneManager.UnloadSceneAsync(sceneName);

            if (async == null)
            {
                yield return null;
            }

            yield return async;
        }

        private IEnumerator LoadSceneWithRealProgress(int sceneIndex)
        {
            yield return new WaitForSeconds(1);
            async = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Single);
            // With activation held back, Unity stops reporting progress at 0.9 and isDone stays
            // false until activation is allowed, which the 0.9 check below depends on.
            async.allowSceneActivation = false;

            while (!async.isDone)
            {
                Debug.Log("start loading");
                loader.fillAmount = async.progress;

                if (async.progress == 0.9f)
                {
                    Debug.Log("Press Space to proceed");
                    // GetKeyDown is true only on the frame the key goes down, so the check has to
                    // run inside this per-frame loop; a Space press made before progress reaches
                    // 0.9 does not count.
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        async.allowSceneActivation = true;
                        Debug.Log("Done...");
                    }
                }
                // Yields one frame, so the fill amount is refreshed once per frame.
                yield return null;
            }
        }

        private IEnumerator LoadSceneWithRealProgress(string sceneName)
        {
            yield return new WaitForSeconds(1);
            async = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
            async.allowSceneActivation = false;

            while (!async.isDone)
            {
                Debug.Log("start loading");
                loader.fillAmount = async.progress;

                if (async.progress == 0.9f)
                {
                    Debug.Log("Press Space to proceed");
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        async.allowSceneActivation = true;
                        Debug.Log("Done...");
                    }
                }
                yield return null;
            }
        }

        protected override void Start()
        {
            base.Start();

            // The subscriptions are made in Start, so scene events raised before this component
            // starts are not seen.
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private void OnSceneUnloaded(UnityEngine.SceneManagement.Scene arg0)
        {
        }

        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene arg0, LoadSceneMode arg1)
        {
            // Makes each newly loaded scene the active one, including additive loads started by
            // other components.
            SceneManager.SetActiveScene(arg0);
        }
    }
}
