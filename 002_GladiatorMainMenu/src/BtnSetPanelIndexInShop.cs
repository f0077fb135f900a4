/*
 * Switches the shop tab panel to an index set in the inspector when the pointer is released over
 * this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnSetPanelIndexInShop : MonoBehaviour, IPointerUpHandler
{
	[SerializeField]
	private int _index;

	private void Start()
	{

	}

	private void Update()
	{

	}



	#region IPointerUpHandler implementation
	public void OnPointerUp(PointerEventData eventData)
	{
		ShopV2TabPanel.SetPanelIndex(_index);
	}
	#endregion
}
