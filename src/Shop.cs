/*
 * Builds the character shop at start from the hat, moustache and accessory rows in DatabaseGetter.
 * Each row gets a preview object placed at its stored coordinates and a selectable icon in a grid,
 * and the two are linked by a shared list index. Icon clicks come to this object as button
 * messages. SaveShopSelection saves the equipped ids to PlayerPrefs for owned items and stages a
 * purchase for locked ones. The ShopMessage panel carries the pending price, id and sender icon to
 * PurchaseShopItem, which spends mushrooms, unlocks the item and equips it. The small methods at
 * the end open and close the popups.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop : MonoBehaviour
{
    public GameObject HatsHolder;
    public GameObject HatsIconsHolder;

    public GameObject MoustachesHolder;
    public GameObject MoustachesIconsHolder;

    public GameObject AccessoriesHolder;
    public GameObject AccessoriesIconsHolder;

    public GameObject HatItem;
    public GameObject HatStoreItem;
    public int CurrentCharacter;
    /// <summary>
    /// These hold item ids read from PlayerPrefs. A value of 0 is what SaveShopSelection writes
    /// when an item is unchecked.
    /// </summary>
    public int CurrentHat;
    public int CurrentMoustache;
    public int CurrentAccessory;

    /// <summary>
    /// Rows from DatabaseGetter. Index i of a list, index i of its Objects list and the i-th icon
    /// built in Start all describe the same item.
    /// </summary>
    public List<CharacterItemInfo> Hats = new List<CharacterItemInfo>();
    public List<CharacterItemInfo> Moustaches = new List<CharacterItemInfo>();
    public List<CharacterItemInfo> Accessories = new List<CharacterItemInfo>();

    /// <summary>
    /// Preview objects in row order. Each icon loop reads these by index, so each list must be
    /// filled before its icon loop runs.
    /// </summary>
    public List<GameObject> HatsObjects = new List<GameObject>();
    public List<GameObject> MoustachesObjects = new List<GameObject>();
    public List<GameObject> AccessoriesObjects = new List<GameObject>();

    public GameObject Score;
    /// <summary>
    /// Besides being a popup, ShopMessage holds state: its price and id labels and its sender pass
    /// the pending item from SaveShopSelection to PurchaseShopItem.
    /// </summary>
    public GameObject ShopMessage;

    public GameObject ShopPopup;
    public GameObject NotEnoughCoinsPopup;

    void Start()
    {
        Hats = DatabaseGetter.getCharacterHats();
        Moustaches = DatabaseGetter.getCharacterMoustaches();
        Accessories = DatabaseGetter.getCharacterAccessories();

        // A key that was never saved reads as 0, the same value that an unchecked selection
        // stores.
        CurrentHat = PlayerPrefs.GetInt("CurrentHat");
        CurrentMoustache = PlayerPrefs.GetInt("CurrentMoustache");
        CurrentAccessory = PlayerPrefs.GetInt("CurrentAccessory");

        Debug.Log("Current Moustache : " + CurrentMoustache);

        for (int index = 0; index < Hats.Count; index++)
        {
            // First pass for hats: one preview object per row, parented to HatsHolder and carrying
            // the row's data on its CharacterItem.
            GameObject item = Instantiate(HatItem) as GameObject;
            item.transform.parent = HatsHolder.transform;

            item.name = Hats[index].name;
            item.GetComponent<CharacterItem>().name = Hats[index].name;
            item.GetComponent<CharacterItem>().unlocked = Hats[index].unlocked;
            item.GetComponent<CharacterItem>().price = Hats[index].price;
            item.GetComponent<CharacterItem>().type = Hats[index].type;
            item.GetComponent<CharacterItem>().id = Hats[index].id;

            item.GetComponent<UISprite>().spriteName = Hats[index].image;
            // Only hat previews get depth 9. Moustache and accessory previews keep the depth of
            // the prefab.
            item.GetComponent<UISprite>().depth = 9;
            item.GetComponent<UISprite>().MakePixelPerfect();

            if (ScreenSize.isHD()) { }

            float XPos = Hats[index].posX;
            float YPos = Hats[index].posY;

            // Setting transform.parent keeps the world transform, so this localPosition is what
            // actually places the preview relative to its holder, using the row's posX and posY.
            item.transform.localPosition = new Vector3(XPos, YPos, -100);

            HatsObjects.Add(item);
        }

        for (int index = 0; index < Hats.Count; index++)
        {
            // Second pass builds the clickable icon for each hat. It relies on HatsObjects[index]
            // being the preview built for the same row.
            GameObject item = Instantiate(HatStoreItem) as GameObject;
            item.transform.parent = HatsIconsHolder.transform;

            // Every hat icon shares HatsIconsHolder as its radio root, so the hat icons act as one
            // group, and UICheckboxControlledObject ties each icon to its preview.
            item.GetComponent<UICheckbox>().radioButtonRoot = HatsIconsHolder.transform;
            item.GetComponent<UICheckboxControlledObject>().target = HatsObjects[index];
            item.GetComponent<CharacterItemIconItem>().id = Hats[index].id;
            item.GetComponent<CharacterItemIconItem>().name = Hats[index].name;
            item.GetComponent<CharacterItemIconItem>().image = Hats[index].image;
            item.GetComponent<CharacterItemIconItem>().price = Hats[index].price;
            item.GetComponent<CharacterItemIconItem>().type = Hats[index].type;
            item.GetComponent<CharacterItemIconItem>().unlocked = Hats[index].unlocked;

            // The icon's own image is the nested SpriteParent/Sprite child, not the root sprite
            // used on preview objects.
            item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = Hats[index].image;
            item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().MakePixelPerfect();

            // Owned items hide the mushroom price icon, show "owned" with the Owned badge, and dim
            // the sprite to 40 percent gray. Locked items show their price instead.
            if (Hats[index].unlocked == 1)
            {
                item.transform.FindChild("mushroom").gameObject.SetActive(false);
                // Placed beside the icon by localPosition, as the purchase path moves the same label.
                item.transform.FindChild("Price").transform.localPosition = new Vector3(58, -104, 0);
                item.transform.FindChild("Price").transform.localScale = new Vector3(48, 48, 1);
                item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "owned";
                item.transform.FindChild("Owned").gameObject.SetActive(true);
                item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 1);
            }
            else
            {
                item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = Hats[index].price.ToString();
            }

            // Button messages from this icon go to this Shop object, which is how clicks reach the
            // selection and purchase handlers.
            item.GetComponent<UIButtonMessage>().target = this.gameObject;

            // The equipped item starts checked and undoes part of the owned styling: its badge is
            // hidden and its sprite returns to full white. This check must stay after the owned
            // block for that override to hold.
            if (Hats[index].id == CurrentHat)
            {
                item.GetComponent<UICheckbox>().startsChecked = true;
                item.transform.FindChild("Owned").gameObject.SetActive(false);
                item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1);
            }

            // The icon is reset after reparenting, since the parent change keeps the world
            // transform. UIGrid.Reposition then arranges all icons.
            item.transform.localPosition = new Vector3(0, 0, -100);
            item.transform.localScale = new Vector3(1, 1, 1);
        }

        // Runs once, after every hat icon exists, so the grid lays them out in a single pass.
        HatsIconsHolder.GetComponent<UIGrid>().Reposition();

        //// ********** MOSTACHES *********** ////

        for (int index = 0; index < Moustaches.Count; index++)
        {
            // Moustaches repeat the hat build with their own holders and lists, but without
            // setting the sprite depth.
            GameObject item = Instantiate(HatItem) as GameObject;
            item.transform.parent = MoustachesHolder.transform;

            item.name = Moustaches[index].name;
            item.GetComponent<CharacterItem>().name = Moustaches[index].name;
            item.GetComponent<CharacterItem>().unlocked = Moustaches[index].unlocked;
            item.GetComponent<CharacterItem>().price = Moustaches[index].price;
            item.GetComponent<CharacterItem>().type = Moustaches[index].type;
            item.GetComponent<CharacterItem>().id = Moustaches[index].id;

            item.GetComponent<UISprite>().spriteName = Moustaches[index].image;
            item.GetComponent<UISprite>().MakePixelPerfect();

            if (ScreenSize.isHD()) { }

            float XPos = Moustaches[index].posX;
            float YPos = Moustaches[index].posY;

            item.transform.localPosition = new Vector3(XPos, YPos, -100);

            MoustachesObjects.Add(item);
        }

        for (int index = 0; index < Moustaches.Count; index++)
        {
            GameObject item = Instantiate(HatStoreItem) as GameObject;
            item.transform.parent = MoustachesIconsHolder.transform;

            item.GetComponent<CharacterItemIconItem>().id = Moustaches[index].id;
            item.GetComponent<CharacterItemIconItem>().name = Moustaches[index].name;
            item.GetComponent<CharacterItemIconItem>().image = Moustaches[index].image;
            item.GetComponent<CharacterItemIconItem>().price = Moustaches[index].price;
            item.GetComponent<CharacterItemIconItem>().type = Moustaches[index].type;
            item.GetComponent<CharacterItemIconItem>().unlocked = Moustaches[index].unlocked;

            item.GetComponent<UICheckbox>().radioButtonRoot = MoustachesIconsHolder.transform;
            item.GetComponent<UICheckboxControlledObject>().target = MoustachesObjects[index];
            item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = Moustaches[index].image;
            item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().MakePixelPerfect();
            // Here the price is written before the owned check, so an owned item's label is then
            // overwritten with "owned".
            item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = Moustaches[index].price.ToString();
            item.GetComponent<UIButtonMessage>().target = this.gameObject;

            if (Moustaches[index].unlocked == 1)
            {
                item.transform.FindChild("mushroom").gameObject.SetActive(false);
                item.transform.FindChild("Price").transform.localPosition = new Vector3(58, -104, 0);
                item.transform.FindChild("Price").transform.localScale = new Vector3(48, 48, 1);
                item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "owned";
                item.transform.FindChild("Owned").gameObject.SetActive(true);
                item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 1);
            }
            else
            {
                item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = Moustaches[index].price.ToString();
            }

            item.GetComponent<UIButtonMessage>().target = this.gameObject;

            // Same equipped-item override as for hats, and likewise it must follow the owned
            // block.
            if (Moustaches[index].id == CurrentMoustache)
            {
                item.GetComponent<UICheckbox>().startsChecked = true;
                item.transform.FindChild("Owned").gameObject.SetActive(false);
                item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1);
            }

            item.transform.localPosition = new Vector3(0, 0, -100);
            item.transform.localScale = new Vector3(1, 1, 1);
        }

        MoustachesIconsHolder.GetComponent<UIGrid>().Reposition();

        //// ********** ACCESSORIES *********** ////

        for (int index = 0; index < Accessories.Count; index++)
        {
            // Accessories repeat the same two passes and add an optional colour tint from the row.
            GameObject item = Instantiate(HatItem) as GameObject;
            item.transform.parent = AccessoriesHolder.transform;

            item.name = Accessories[index].name;
            item.GetComponent<CharacterItem>().name = Accessories[index].name;
            item.GetComponent<CharacterItem>().unlocked = Accessories[index].unlocked;
            item.GetComponent<CharacterItem>().price = Accessories[index].price;
            item.GetComponent<CharacterItem>().type = Accessories[index].type;
            item.GetComponent<CharacterItem>().id = Accessories[index].id;

            item.GetComponent<UISprite>().spriteName = Accessories[index].image;
            item.GetComponent<UISprite>().MakePixelPerfect();

            if (ScreenSize.isHD()) { }

            float XPos = Accessories[index].posX;
            float YPos = Accessories[index].posY;

            item.transform.localPosition = new Vector3(XPos, YPos, -100);

            // A tint is applied only when colorR is above zero. The 0–255 channels are scaled to
            // 0–1, so 255, 128, 0 gives (1, about 0.5, 0). A row with red 0 keeps the sprite's own
            // colour even if green or blue is set.
            if (Accessories[index].colorR > 0)
            {
                item.GetComponent<UISprite>().color = new Color(Accessories[index].colorR / 255f, Accessories[index].colorG / 255f, Accessories[index].colorB / 255f);
            }

            AccessoriesObjects.Add(item);
        }

        for (int index = 0; index < Accessories.Count; index++)
        {
            GameObject item = Instantiate(HatStoreItem) as GameObject;
            item.transform.parent = AccessoriesIconsHolder.transform;

            item.GetComponent<CharacterItemIconItem>().id = Accessories[index].id;
            item.GetComponent<CharacterItemIconItem>().name = Accessories[index].name;
            item.GetComponent<CharacterItemIconItem>().image = Accessories[index].image;
            item.GetComponent<CharacterItemIconItem>().price = Accessories[index].price;
            item.GetComponent<CharacterItemIconItem>().type = Accessories[index].type;
            item.GetComponent<CharacterItemIconItem>().unlocked = Accessories[index].unlocked;

            item.GetComponent<UICheckbox>().radioButtonRoot = AccessoriesIconsHolder.transform;
            item.GetComponent<UICheckboxControlledObject>().target = AccessoriesObjects[index];
            item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = Accessories[index].image;
            item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().MakePixelPerfect();

            item.GetComponent<UIButtonMessage>().target = this.gameObject;
            item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = Accessories[index].price.ToString();

            if (Accessories[index].unlocked == 1)
            {
                item.transform.FindChild("mushroom").gameObject.SetActive(false);
                item.transform.FindChild("Price").transform.localPosition = new Vector3(58, -104, 0);
                item.transform.FindChild("Price").transform.localScale = new Vector3(48, 48, 1);
                item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "owned";
                item.transform.FindChild("Owned").gameObject.SetActive(true);
                item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 1);
            }
            else
            {
                item.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = Accessories[index].price.ToString();
            }

            item.GetComponent<UIButtonMessage>().target = this.gameObject;

            if (Accessories[index].id == CurrentAccessory)
            {
                item.GetComponent<UICheckbox>().startsChecked = true;
                item.transform.FindChild("Owned").gameObject.SetActive(false);
                item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1);
            }

            // This tint runs after the owned gray and the equipped white, so a tinted accessory
            // icon shows its tint instead of either.
            if (Accessories[index].colorR > 0)
            {
                item.transform.FindChild("SpriteParent").transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color(Accessories[index].colorR / 255f, Accessories[index].colorG / 255f, Accessories[index].colorB / 255f);
            }

            item.transform.localPosition = new Vector3(0, 0, -100);
            item.transform.localScale = new Vector3(1, 1, 1);
        }

        AccessoriesIconsHolder.GetComponent<UIGrid>().Reposition();

    }

    /// <summary>
    /// Handles a click on an icon. The category string comes from the CharacterItem on the preview
    /// the icon controls. For an owned item, it writes the checked item's id, or 0 when unchecked,
    /// under the matching Current key and saves at once. A type other than the three names saves
    /// nothing. For a locked item, it either reshows a pending purchase or stages a new one.
    /// </summary>
    void SaveShopSelection(GameObject go)
    {
        string type = go.GetComponent<UICheckboxControlledObject>().target.gameObject.GetComponent<CharacterItem>().type;
        if (go.GetComponent<CharacterItemIconItem>().unlocked == 1)
        {
            Debug.Log("Save Called and Unlocked");
            if (type == "Hats")
            {
                // A checked icon stores its preview's id. Unchecking stores 0, the same value an
                // unsaved key reads as in Start.
                if (go.GetComponent<UICheckbox>().mChecked)
                {
                    PlayerPrefs.SetInt("CurrentHat", go.GetComponent<UICheckboxControlledObject>().target.gameObject.GetComponent<CharacterItem>().id);
                    PlayerPrefs.Save();
                }
                else
                {
                    PlayerPrefs.SetInt("CurrentHat", 0);
                    PlayerPrefs.Save();
                }
            }

            if (type == "Moustaches")
            {
                if (go.GetComponent<UICheckbox>().mChecked)
                {
                    PlayerPrefs.SetInt("CurrentMoustache", go.GetComponent<UICheckboxControlledObject>().target.gameObject.GetComponent<CharacterItem>().id);
                    Debug.Log("Save Moustaches : " + go.GetComponent<UICheckboxControlledObject>().target.gameObject.GetComponent<CharacterItem>().id);
                    PlayerPrefs.Save();
                }
                else
                {
                    PlayerPrefs.SetInt("CurrentMoustache", 0);
                    Debug.Log("Save Empty");
                    PlayerPrefs.Save();
                }
            }

            if (type == "Accessories")
            {
                if (go.GetComponent<UICheckbox>().mChecked)
                {
                    PlayerPrefs.SetInt("CurrentAccessory", go.GetComponent<UICheckboxControlledObject>().target.gameObject.GetComponent<CharacterItem>().id);
                    PlayerPrefs.Save();
                }
                else
                {
                    PlayerPrefs.SetInt("CurrentAccessory", 0);
                    PlayerPrefs.Save();
                }
            }
        }
        else
        {
            // When purchasing is true, the message is shown again without refilling its labels or
            // touching the icon.
            if (go.GetComponent<CharacterItemIconItem>().purchasing == true)
            {
                Debug.Log("Purchase");
                ShopMessage.SetActive(true);
            }
            else
            {
                Debug.Log("Save Called and Locked");
                // First click on a locked item turns its price label into a smaller "Get it?"
                // prompt and hides the mushroom icon.
                go.transform.FindChild("Price").transform.localPosition = new Vector3(47.37f, -104, 0);
                go.transform.FindChild("Price").transform.localScale = new Vector3(36, 36, 1);
                go.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "Get it?";
                go.transform.FindChild("mushroom").gameObject.SetActive(false);

                // The price and id are copied into ShopMessage labels as text, which
                // PurchaseShopItem later parses back into numbers.
                ShopMessage.transform.FindChild("price").gameObject.GetComponent<UILabel>().text = go.GetComponent<CharacterItemIconItem>().price.ToString();
                ShopMessage.transform.FindChild("id").gameObject.GetComponent<UILabel>().text = go.GetComponent<CharacterItemIconItem>().id.ToString();

                ShopMessage.SetActive(true);
                // sender records which icon the purchase is for. PurchaseShopItem and
                // CloseShopMessage both act on it.
                ShopMessage.GetComponent<ShopMessage>().sender = go;
                // Turning off the checkbox keeps the locked item from being selected while the
                // purchase is open. In this class, only a successful purchase turns it back on.
                go.GetComponent<UICheckbox>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Completes the staged purchase, so SaveShopSelection must already have filled the price and
    /// id labels and set sender. int.Parse throws if a label is not a number. With 120 mushrooms
    /// and a price of 50, the item is bought and 70 remain. With 40, the coins popup opens and
    /// nothing else changes.
    /// </summary>
    void PurchaseShopItem(GameObject go)
    {
        if (GameManager.instance.mushrooms >= int.Parse(ShopMessage.transform.FindChild("price").gameObject.GetComponent<UILabel>().text))
        {
            // The checkbox is turned back on before SaveShopSelection runs below, so the newly
            // owned item can be selected from now on.
            ShopMessage.gameObject.GetComponent<ShopMessage>().sender.GetComponent<UICheckbox>().enabled = true;

            DatabaseGetter.updateCharacterItems(int.Parse(ShopMessage.transform.FindChild("id").gameObject.GetComponent<UILabel>().text));

            int value = int.Parse(ShopMessage.transform.FindChild("price").gameObject.GetComponent<UILabel>().text);
            // Passing the negated price makes updateMushrooms subtract it, and the score label is
            // then refreshed from the new total.
            GameManager.instance.updateMushrooms(-value);

            Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();

            // unlocked must be set before the next call so that SaveShopSelection takes the owned
            // branch and equips the item if its checkbox is checked.
            ShopMessage.gameObject.GetComponent<ShopMessage>().sender.GetComponent<CharacterItemIconItem>().unlocked = 1;

            SaveShopSelection(ShopMessage.gameObject.GetComponent<ShopMessage>().sender);

            // Moves the label to the same "owned" placement and scale that Start gives owned
            // items.
            ShopMessage.gameObject.GetComponent<ShopMessage>().sender.transform.FindChild("Price").transform.localPosition = new Vector3(58, -104, 0);
            ShopMessage.gameObject.GetComponent<ShopMessage>().sender.transform.FindChild("Price").transform.localScale = new Vector3(48, 48, 1);
            ShopMessage.gameObject.GetComponent<ShopMessage>().sender.transform.FindChild("Price").gameObject.GetComponent<UILabel>().text = "owned";

            ShopMessage.SetActive(false);
        }
        else
        {
            NotEnoughCoinsPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Cancels the staged purchase by unchecking the sender icon and hiding the message. The
    /// sender's checkbox stays disabled.
    /// </summary>
    void CloseShopMessage(GameObject go)
    {
        ShopMessage.gameObject.GetComponent<ShopMessage>().sender.GetComponent<UICheckbox>().isChecked = false;
        ShopMessage.SetActive(false);
    }

    /// <summary>
    /// Handler on the not-enough-coins popup: it swaps that popup for ShopPopup.
    /// </summary>
    void purchase()
    {
        NotEnoughCoinsPopup.SetActive(false);

        ShopPopup.SetActive(true);
    }

    /// <summary>
    /// Dismisses the not-enough-coins popup only.
    /// </summary>
    void dontpurchase()
    {
        NotEnoughCoinsPopup.SetActive(false);
    }

    void cancelBuy()
    {
        ShopPopup.SetActive(false);
    }
}
