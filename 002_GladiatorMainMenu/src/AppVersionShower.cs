using UnityEngine;
using UnityEngine.UI;
public class AppVersionShower : MonoBehaviour 
{
	// shows version of App in Text UI 
	void Start () 
	{
		GetComponent<Text>().text = "VERSION: "+ Application.version;
	}

	void Update () 
	{

	}
}
