/*
 * A shop or inventory list entry that shows one item. Init fills in the icon and the localized
 * name, then sets the background sprite and the league badges from ShopV2ItemLoader.Mode, the
 * item's TournamentShop flag and the current league. A click hands the entry to
 * ShopItemDescription.Inst.Select, which calls back Select or Deselect to toggle the highlight. In
 * inventory mode the entry subscribes to GameData.OnSaved, so its background follows whether the
 * item is carried. OnDisable removes that subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnPurchaceItem : MonoBehaviour, IPointerClickHandler 
{
	[SerializeField]
	private Sprite _avalibleSprite;

	[SerializeField]
	private Sprite _unavalibleSprite;

	[SerializeField]
	private Image _iconImage;

	[SerializeField]
	private Text _name;

	[SerializeField]
	private Text _priceText;

	[SerializeField]
	private GameObject _selection;

	[SerializeField]
	private ShopItemLigaShower _avalibleLiga;

	[SerializeField]
	private ShopItemLigaShower _unavalibleLiga;

	private ItemManagerAsset.Items _shopItem;

	/// <summary>
	/// True only when the current league is below the item's requirement. ShopShowObjByStatus and
	/// BuyBtnController read it to withhold buying.
	/// </summary>
	private bool _blocked;

    public ItemManagerAsset.Items ShopItem
    {
        get
        {
            return _shopItem;
        }
    }

	public bool Blocked
	{
		get
		{
			return _blocked;
		}
	}

	private void OnDisable()
	{
		GameData.OnSaved -= OnSaved;
	}

	private void OnSaved()
	{
		if (ItemManagerAsset.GetInvetarRpgObject(_shopItem).CarredBy != null)
			GetComponent<Image>().sprite = _avalibleSprite; 
		else
			GetComponent<Image>().sprite = _unavalibleSprite;
	} 

	public void Init(ItemManagerAsset.Items shopItem)
	{
		_shopItem = shopItem;

		_iconImage.sprite = _shopItem.Icon;
		_name.text = XLocalization.Get(_shopItem.ItemName);

		if (ShopV2ItemLoader.Mode == ShopV2ItemLoader.Modes.inventory)
		{
			GetComponent<Image>().sprite = _unavalibleSprite;
			_avalibleLiga.gameObject.SetActive(false);
			_unavalibleLiga.gameObject.SetActive(false);

			if (ItemManagerAsset.GetInvetarRpgObject(_shopItem).CarredBy != null)
				GetComponent<Image>().sprite = _avalibleSprite; 

			GameData.OnSaved += OnSaved;

			return;
		}

		if (shopItem.TournamentShop == 1)
		{
			_avalibleLiga.gameObject.SetActive(false);
			_unavalibleLiga.gameObject.SetActive(false);
			_blocked = false;
			return;
		}

		// The league number is compared zero-based and RequiredRating one-based. With league index
		// 1 and RequiredRating 3, 1 + 1 < 3, so the item is blocked.
		if (BattleGenerator.TournamentAdapterStatic.GetCurrentLigaNum() + 1 < shopItem.RequiredRating)
		{
			GetComponent<Image>().sprite = _unavalibleSprite;
			_avalibleLiga.gameObject.SetActive(false);
			_unavalibleLiga.gameObject.SetActive(true);
			_blocked = true;
		}
		else
		{
			GetComponent<Image>().sprite = _avalibleSprite;
			_unavalibleLiga.gameObject.SetActive(false);
			_avalibleLiga.gameObject.SetActive(true);
			_blocked = false;
		}
		// Both badges get the same sprite index, RequiredRating - 1. ShopItemLigaShower ignores
		// indexes outside its array.
		_unavalibleLiga.Show(shopItem.RequiredRating - 1);
		_avalibleLiga.Show(shopItem.RequiredRating - 1);
	}

	public void OnPointerClick(PointerEventData eventData) 
	{
		ShopItemDescription.Inst.Select(this);
	}

	public void Select()
	{
		_selection.SetActive(true);
	}

	public void Deselect()
	{
		_selection.SetActive(false);
	}
}
