/*
 * Logs the name of the active scene whenever an instance of this component awakes.
 */
using PeldaTia.Framework.Data.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadedDebugger : MonoBehaviour {

    private void Awake()
    {
        Debug.Log("Scene loaded: " + SceneManager.GetActiveScene().name);
    }
}
