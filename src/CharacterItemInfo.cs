/*
 * Plain data for one character item: ID, name, image, unlock flag, price, type, position and RGB
 * colour.
 */
using UnityEngine;

public class CharacterItemInfo  {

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
}
