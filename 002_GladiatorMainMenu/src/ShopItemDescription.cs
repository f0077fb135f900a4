/*
 * Holds the one selected shop entry for the scene, exposed through the static Inst. Select moves
 * the highlight, unloads the character and raises OnSelectChanged. It then clothes the character
 * with a newly generated copy of the item as a preview and moves the camera to match the item
 * type. Deselect clears the selection and the preview and also raises the event.
 */
using UnityEngine;

public class ShopItemDescription : MonoBehaviour
{
	public static ShopItemDescription Inst = null;

	public static System.Action OnSelectChanged;

	private BtnPurchaceItem _shopBtn;

	void Start()
	{
		// Inst is assigned in Start, so components reading it earlier see null, which is why its
		// readers check for null.
		Inst = this;
		SetCameraPos();
	}

	void Update()
	{

	}

	void OnDestroy()
	{
		Deselect();
	}

	public BtnPurchaceItem ShopBtn
	{
		get
		{
			return _shopBtn;
		}
	}

	#region public Methods
	public void Select(BtnPurchaceItem shopBtn)
	{
		if (_shopBtn != null)
			_shopBtn.Deselect();

		_shopBtn = shopBtn;
		_shopBtn.Select();

		StaticCharacterCustomizator.Unload();

		if (OnSelectChanged != null)
			OnSelectChanged();

		if (_shopBtn != null)
		{
			var rpgItem = ItemManagerAsset.GenerateRpgObject(Inst.ShopBtn.ShopItem);
			StaticCharacterCustomizator.ClothObject(rpgItem);
		}

		SetCameraPos();
	}

	public void Deselect()
	{
		if (_shopBtn != null)
			_shopBtn.Deselect();

		_shopBtn = null;

		StaticCharacterCustomizator.Unload();

		if (OnSelectChanged != null)
			OnSelectChanged();
	}
	#endregion

	void SetCameraPos()
	{
		if (_shopBtn == null)
		{
			ArmoryMenuCameraController.Instance.OnArmorCamera();
			return;
		}

		// Item types other than these four leave the camera where it is.
		switch (_shopBtn.ShopItem.ItemInnerType)
		{
			case DZ_RPG_Engine.ItemType.oneHand:
				ArmoryMenuCameraController.Instance.OnOneHandWeaponCamera();
				break;
			case DZ_RPG_Engine.ItemType.twoHand:
				ArmoryMenuCameraController.Instance.OnTwoHandWeaponCamera();
				break;
			case DZ_RPG_Engine.ItemType.shield:
				ArmoryMenuCameraController.Instance.OnShieldCamera();
				break;
			case DZ_RPG_Engine.ItemType.armor:
				ArmoryMenuCameraController.Instance.OnArmorCamera();
				break;
		}
	}
}
