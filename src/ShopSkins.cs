using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The skins page: the saved skin on the page and on Devi, and the slots of the skins on sale.
/// </summary>
public class ShopSkins : MonoBehaviour {

	public GameObject Devi;
	public UISprite SkinItem;
	public List<GameObject> slots = new List<GameObject>();

	/// <summary>
	/// Shows skin CurrentSkin of the list and keeps Devi in it (CurrentCharacter 1) until the
	/// skins page is left.
	/// </summary>
	public void ChangeSkin()
	{
		string image = DatabaseGetter.getCharacterSkins()[PlayerPrefs.GetInt("CurrentSkin")].image;
		UISprite deviSkin = Devi.transform.FindChild("Skins").transform.FindChild("SkinItem").gameObject.GetComponent<UISprite>();
		SkinItem.spriteName = image;
		SkinItem.MakePixelPerfect();
		deviSkin.spriteName = image;
		deviSkin.MakePixelPerfect();
		PlayerPrefs.SetInt("CurrentCharacter", 1);
		PlayerPrefs.Save();
	}

	// Marked as the shop marks its owned items.
	public void PurchaseSkin(int slot)
	{
		slots[slot].transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "owned";
		slots[slot].transform.FindChild("Owned").gameObject.SetActive(true);
	}
}
