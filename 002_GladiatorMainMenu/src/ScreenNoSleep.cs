using UnityEngine;

public class ScreenNoSleep : MonoBehaviour
{
    public ScreenNoSleep()
    {
        
    }


    void Start()
    {
        Screen.sleepTimeout = -1;  //NeverSleep
    }

    void Update()
    {

    }
}
