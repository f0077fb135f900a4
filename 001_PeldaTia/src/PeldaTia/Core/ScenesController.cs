/*
 * Loads scenes additively on top of those already open and unloads them asynchronously, after
 * registering itself with the game manager as the scene controller. Pending load operations stay
 * in a list until their completion callback removes them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PeldaTia.Core
{
    [DisallowMultipleComponent]
    public class ScenesController : MonoBlueprint
    {
        private List<AsyncOperation>  asyncOperations = new List<AsyncOperation>();
        private string currentScene = string.Empty;

        protected override void SetupParams()
        {
            GameManager.Instance.SetScener(this);
        }

        public void LoadScene(string sceneName)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

            // A null operation means the load didn't start, so nothing is tracked and currentScene
            // keeps its previous value.
            if (ao == null)
            {
                return;
            }

            ao.completed += OnSceneLoaded;
            asyncOperations.Add(ao);
            // Recorded when the load is requested, not when it finishes.
            currentScene = sceneName;
        }

        public void UnloadScene(string sceneName)
        {
            AsyncOperation ao = SceneManager.UnloadSceneAsync(sceneName);

            if (ao == null)
            {
                return;
            }

            ao.completed += OnSceneUnloaded;
        }

        private void OnSceneLoaded(AsyncOperation ao)
        {
            if (asyncOperations.Contains(ao))
            {
                asyncOperations.Remove(ao);
            }
        }

        private void OnSceneUnloaded(AsyncOperation ao)
        {
        }
    }
}
