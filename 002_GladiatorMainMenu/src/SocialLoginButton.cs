/*
 * On a pointer click, reads the cloud saver's PlayFab connection flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SocialLoginButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
	    bool isConnected = CloudSaver.Instance.IsConnectedToPlayfab;
    }
}
