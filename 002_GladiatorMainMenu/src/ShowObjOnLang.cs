using UnityEngine;

/// <summary>
/// Shows or hides GameObject to which script is injected. On starting checks if current language in XLocalization equals to language in editor property langs. 
/// </summary>
public class ShowObjOnLang : MonoBehaviour 
{
	[SerializeField]
	PrilaVo.AppInfo.LANGUAGE[] _langs= {};
	
	
	void Start () 
	{
		var valid = false;

		foreach (var item in _langs)
		{
			if(XLocalization.language == item.ToString())
			{
				valid = true;
				break;
			}
		}

		if(valid)
		{
			gameObject.SetActive(true);
		}
		else 
		{
			gameObject.SetActive(false);
		}
	}

	void Update () 
	{

	}
}
