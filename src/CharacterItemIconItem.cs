/*
 * Keeps a shop icon's item data and, once Start hooks its UICheckbox, rewrites the icon's child
 * labels and markers whenever the checkbox toggles.
 */
using UnityEngine;

public class CharacterItemIconItem : MonoBehaviour {

    public int id;
    public string name;
    public string image;
    public int unlocked;
    public int price;
    public string type;
    public int posX;
    public int posY;
    public int colorR;
    public int colorG;
    public int colorB;
	public bool purchasing;

    // Use this for initialization
    void Start()
    {
        UICheckbox checkbox = GetComponent<UICheckbox>();
        if (checkbox != null)
        {
            // The handler is attached only when a UICheckbox sits on the same object.
            checkbox.onStateChange += OnActivateDelegate;
        }
    }

    void OnActivateDelegate(bool isActive)
    {
        // On deactivation an item counts as owned only when unlocked is exactly 1; any other value
        // shows the price instead. The children Price, Owned and mushroom must exist.
        if(!isActive)
        {
            if(unlocked == 1)
            {
                gameObject.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "owned";
                transform.FindChild("Owned").gameObject.SetActive(true);
            }
            else
            {
                // Unowned: shows the price at a fixed local position and scale, shows the mushroom
                // icon, turns the checkbox back on and clears purchasing.
                gameObject.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = price.ToString();
                gameObject.transform.FindChild("Price").gameObject.transform.localPosition = new Vector3(30.73f, -104, 0);
                gameObject.transform.FindChild("Price").gameObject.transform.localScale = new Vector3(53.81f, 53.81f, 1f);
				gameObject.transform.FindChild("mushroom").gameObject.SetActive(true);
                gameObject.GetComponent<UICheckbox>().enabled = true;
				gameObject.GetComponent<CharacterItemIconItem>().purchasing = false;
            }
		}else
        {
		    // On activation only the Owned marker is hidden; the price label is left as it was.
		    transform.FindChild("Owned").gameObject.SetActive(false);
		}
	}
}
