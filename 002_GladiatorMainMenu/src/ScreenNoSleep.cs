/*
 * Keeps the device screen from dimming or sleeping once this component starts.
 */
using UnityEngine;

public class ScreenNoSleep : MonoBehaviour
{
    public ScreenNoSleep()
    {
        
    }


    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {

    }
}
