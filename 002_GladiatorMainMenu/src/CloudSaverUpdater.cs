/*
 * Keeps one scene-persistent component that passes unscaled frame time to CloudSaver.Update each
 * frame while a CloudSaver instance exists; later copies remove only their own component.
 */
using UnityEngine;

public class CloudSaverUpdater : MonoBehaviour
{
    private static CloudSaverUpdater instance;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    void Update()
    {
        if (CloudSaver.Instance != null)
        {
            CloudSaver.Instance.Update(Time.unscaledDeltaTime);
        }
    }
}
