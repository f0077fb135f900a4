using UnityEngine;
using System;

public enum ConnectingState { NotConnected, Connecting, Connected, disconnected = NotConnected, connecting = Connecting, connected = Connected };

public class GpgAdapter : MonoBehaviour
{
    public static GpgAdapter Instance = null;
    static ConnectingState connectionState = ConnectingState.NotConnected;

	public static event Action OnConnectedToGPG;
	public static event Action OnFailedConnectingToGPG;
	
	void Start()
	{
		TryToLogin();
	}
	
	public static void TryToLogin()
	{
	}

    public static bool IsAuthenticated
    {
        get
        {
            return false;
        }
    }
}
