using UnityEngine;

/// <summary>
/// Holds one character item's data on its menu object.
/// </summary>
public class CharacterItem : MonoBehaviour {

    public string name;
    public int id;
    public int unlocked;
    public int price;
    public int posX;
    public int posY;
    public string type;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
