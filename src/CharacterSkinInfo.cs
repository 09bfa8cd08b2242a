/*
 * Plain data for one character skin, with display order and a powerup type and amount; price is
 * stored as a string.
 */
using UnityEngine;

public class CharacterSkinInfo  {

    public int id;
    public string name;
    public string description;
    public string image;
    public string price;
    public int unlocked;
    public int order;
	public int powerup_type;
	public int powerup_amount;
}
