using UnityEngine;

public class InfoPanelBase : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
			Destroy(gameObject);
	}
}
