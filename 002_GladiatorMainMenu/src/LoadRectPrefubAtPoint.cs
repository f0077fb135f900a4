using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads some prefub and put it at point
/// </summary>
public class LoadRectPrefubAtPoint : MonoBehaviour 
{
	[SerializeField]
	RectTransform _prefub = null;

	Transform _inst;
	void OnEnable()
	{
		_inst = GameObject.Instantiate(_prefub,transform.position,transform.rotation,transform);
	}


	void OnDisable()
	{
		Destroy(_inst.gameObject);
	}
}
