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
	/// Marks the skins the database holds as unlocked owned, shows skin CurrentSkin of the list and
	/// keeps Devi in it (CurrentCharacter 1) only when that skin is owned.
	/// </summary>
	public void ChangeSkin()
	{
		List<CharacterSkinInfo> skins = DatabaseGetter.getCharacterSkins();
		for (int slot = 0; slot < slots.Count; slot++)
		{
			if (skins[slot].unlocked == 1)
			{
				PurchaseSkin(slot);
			}
		}
		CharacterSkinInfo shown = skins[PlayerPrefs.GetInt("CurrentSkin")];
		string image = shown.image;
		UISprite deviSkin = Devi.transform.FindChild("Skins").transform.FindChild("SkinItem").gameObject.GetComponent<UISprite>();
		SkinItem.spriteName = image;
		SkinItem.MakePixelPerfect();
		deviSkin.spriteName = image;
		deviSkin.MakePixelPerfect();
		PlayerPrefs.SetInt("CurrentCharacter", shown.unlocked);
		PlayerPrefs.Save();
	}

	// Marked as the shop marks its owned items; a tap on an owned slot wears its skin.
	public void PurchaseSkin(int slot)
	{
		slots[slot].transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "owned";
		slots[slot].transform.FindChild("Owned").gameObject.SetActive(true);
		slots[slot].GetComponent<UIButtonMessage>().target = this.gameObject;
		slots[slot].GetComponent<UIButtonMessage>().functionName = "WearSkin";
	}

	void WearSkin(GameObject go)
	{
		PlayerPrefs.SetInt("CurrentSkin", slots.IndexOf(go));
		ChangeSkin();
	}
}
