/*
 * On enable, shows the league sprite of the selected item at index RequiredRating - 1, so rating 1
 * uses the first sprite.
 */
using UnityEngine;

public class SelectedItemLiga : MonoBehaviour
{
	[SerializeField]
	private Sprite[] _ligasSprites = new Sprite[0];

	void OnEnable()
	{
		if (ShopItemDescription.Inst == null || ShopItemDescription.Inst.ShopBtn == null)
			return;
		GetComponent<UnityEngine.UI.Image>().sprite = _ligasSprites [ShopItemDescription.Inst.ShopBtn.ShopItem.RequiredRating - 1];
	}

	void Update()
	{

	}
}
