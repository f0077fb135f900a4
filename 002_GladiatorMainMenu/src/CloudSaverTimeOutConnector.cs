/*
 * Polls CloudSaver.Instance.IsConnectedToPlayfab on unscaled time, doubling the wait after each
 * poll: with the default 5 seconds, checks come 5, 5, 10, 20, 40 seconds apart. The first instance
 * persists across scenes, and any later copy removes only its own component.
 */
using UnityEngine;

public class CloudSaverTimeOutConnector : MonoBehaviour {

    private static CloudSaverTimeOutConnector instance;
    private float nextConnectTime;
    [SerializeField]
    private float baseTimeConnectionFrequency = 5.0f;
    private float connectionTimeMultiplier = 1; 

    private void Awake()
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

    void Start () {
        nextConnectTime = Time.unscaledTime + baseTimeConnectionFrequency;
    }

    void Update()
    {
        if (Time.unscaledTime > nextConnectTime)
        {
            nextConnectTime = Time.unscaledTime + baseTimeConnectionFrequency * connectionTimeMultiplier;
            connectionTimeMultiplier *= 2;
            var connected = CloudSaver.Instance.IsConnectedToPlayfab;
        }
    }



}
