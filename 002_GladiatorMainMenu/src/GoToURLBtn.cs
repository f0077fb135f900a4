using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GoToURLBtn : MonoBehaviour 
{
	// pushed on this button will move you to url, wtitten in editor
	[SerializeField]
	string _url = string.Empty;

	void Start () 
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	void Update () 
	{

	}

	void OnClick()
	{
		Application.OpenURL(_url);
	}


}
