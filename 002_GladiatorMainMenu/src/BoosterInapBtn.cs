using UnityEngine;

public class BoosterInapBtn : MonoBehaviour
{
	public BoosterInapBtn()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
