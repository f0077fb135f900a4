/*
 * Sets the attached Image to the league sprite at the given index, ignoring indexes outside the
 * array.
 */
using UnityEngine;

public class ShopItemLigaShower : MonoBehaviour
{

	[SerializeField]
	private Sprite[] _ligasSprites = new Sprite[0];

	void Start()
	{

	}

	void Update()
	{

	}

	public void Show(int spriteNum)
	{
		if (spriteNum < 0 || spriteNum > (_ligasSprites.Length - 1))
			return;

		GetComponent<UnityEngine.UI.Image>().sprite = _ligasSprites[spriteNum];
	}
}
