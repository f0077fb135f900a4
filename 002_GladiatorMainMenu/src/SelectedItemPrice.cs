/*
 * On enable, writes the selected shop item's price into the attached Text, if an item is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedItemPrice : MonoBehaviour
{
    void OnEnable()
    {
        if (ShopItemDescription.Inst == null || ShopItemDescription.Inst.ShopBtn == null)
            return;
        GetComponent<Text>().text = ShopItemDescription.Inst.ShopBtn.ShopItem.Price.ToString();
    }

	void Update()
	{

	}
}
