using UnityEngine;


/// <summary>
/// Sells character skins for mushrooms: each skin method compares GameManager.instance.mushrooms to
/// a price. On success it records the skin through DatabaseGetter, marks it in the ShopSkins
/// component on Skins, deducts the price and rewrites the score label; otherwise it shows
/// NotEnoughCoinsPopup. Start schedules LoadIAP one second after the object starts.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour {

	public GameObject Loading;
	public int StoreLoaded;
	/// <summary>
	/// Must carry a ShopSkins component, or every successful purchase fails at its second step.
	/// </summary>
	public GameObject Skins;

	public bool purchasing;
	public GameObject NotEnoughCoinsPopup;
	/// <summary>
	/// Needs a child Score holding a child ScoreLabel with a UILabel, which is found by name on
	/// each purchase.
	/// </summary>
	public GameObject Score;

	void Start () 
	{
		// Invoke finds LoadIAP by its name, so renaming the method silently stops this call.
		Invoke("LoadIAP",1f);
	}
	
	public void LoadIAP ()
	{		
	
	
	}
	
	void Update () {

	}
	
	public void RestorePurchases ()
	{
	}
	
	public void Mushrooms3000 (GameObject go) {


	}	
	
	public void Mushrooms8000 (GameObject go) {




	}
	// Skins
	public void Badtrip_Skin () {
		// The test is >=, so a balance equal to the price works: 1500 mushrooms buys this skin and
		// leaves 0.
		if(GameManager.instance.mushrooms>= 1500){
			// Each skin pairs a DatabaseGetter number (here 11) with a different ShopSkins index
			// (here 9); across the ten skin methods the shop indices 0 through 9 are each used
			// once, so a new skin must keep both numbers consistent.
			DatabaseGetter.updateCharacterSkins(11);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(9);
			// The price is deducted by passing its negative; the label is written after this so it
			// shows the new balance.
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();

			
		}
		else{
			// Nothing is recorded or charged on this path.
			NotEnoughCoinsPopup.SetActive(true);
		}
	}	
	
	
	
	public void Shroom_Skin () {
		// This is the only skin priced at 2000; for example, a balance of 1800 opens the popup
		// here but would buy any other skin.
		if(GameManager.instance.mushrooms>= 2000){
			DatabaseGetter.updateCharacterSkins(4);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(8);
			GameManager.instance.updateMushrooms(-2000);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
			
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}			
	
	
	public void Anonymous_Skin () {
		if(GameManager.instance.mushrooms>= 1500){
			// Database skin 13 pairs with shop index 2.
			DatabaseGetter.updateCharacterSkins(13);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(2);
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}

	
	public void Egg_Skin () {
		if(GameManager.instance.mushrooms>= 1500){
			DatabaseGetter.updateCharacterSkins(12);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(6);
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}
	
		public void Tribe_Skin () {
		if(GameManager.instance.mushrooms>= 1500){
			// Database skin 6 pairs with shop index 5.
			DatabaseGetter.updateCharacterSkins(6);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(5);
			
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}	
	
		public void Watermelon_Skin () {
		if(GameManager.instance.mushrooms>= 1500){
			// Both numbers are 7 here, the only skin where they match.
			DatabaseGetter.updateCharacterSkins(7);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(7);
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}
	
			public void SexUgly_Skin () {	
		if(GameManager.instance.mushrooms>= 1500){
			DatabaseGetter.updateCharacterSkins(9);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(1);
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}
	
	public void Samurai_Skin () {		
		if(GameManager.instance.mushrooms>= 1500){
			DatabaseGetter.updateCharacterSkins(2);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(3);
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}
	
			public void Slash_Skin () {		
		if(GameManager.instance.mushrooms>= 1500){
			// Database skin 3 pairs with shop index 0.
			DatabaseGetter.updateCharacterSkins(3);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(0);
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}	
	
	
		public void Space_Skin () {
		if(GameManager.instance.mushrooms>= 1500){
			// Database skin 5 pairs with shop index 4.
			DatabaseGetter.updateCharacterSkins(5);
			Skins.GetComponent<ShopSkins>().PurchaseSkin(4);
			GameManager.instance.updateMushrooms(-1500);			
			Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();
		}
		else{
			NotEnoughCoinsPopup.SetActive(true);
		}
	}
	
	// End Skins
	
	
		
}
