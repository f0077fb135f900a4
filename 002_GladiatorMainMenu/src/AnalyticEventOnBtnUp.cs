/*
 * Sends a named analytics event, with the shared static parameter dictionary, each time a pointer
 * is released over this object. A disabled component gets no pointer events, so disabling it
 * limits sending to once per session.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// 
/// Sends Analityc on Up cklick of Pointer.
/// 
/// </summary>
public class AnalyticEventOnBtnUp : MonoBehaviour,IPointerUpHandler 
{
	[SerializeField]
	bool _oncePerSession = false;

	[SerializeField]
	 bool _oncePerUser = false;

	[SerializeField]
	string _eventName = "Open_Story";

	public static Dictionary<string,object> dictionryForAnalityc = new  Dictionary<string, object>();


	void OnEnable()
    {
		// The once-per-user flag is stored in PlayerPrefs under a key built from the event name,
		// so it keeps the component disabled in later sessions too.
		if(_oncePerUser && PlayerPrefs.GetInt("AnaliticBlocking"+_eventName,0)==1)
		{
			this.enabled = false;
			return;
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{	
		MediatorUnityAnalytics.SendEvent(_eventName, dictionryForAnalityc);

		if(_oncePerSession)
		{
			this.enabled = false;
		}


		if(_oncePerUser)
		{
			PlayerPrefs.SetInt("AnaliticBlocking"+_eventName,1);
			this.enabled = false;
		}
	}
}
