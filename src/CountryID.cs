using UnityEngine;

/// <summary>
/// Marks a menu object with a country id and an int locked flag.
/// </summary>
public class CountryID : MonoBehaviour {
    public int countryID;
    public int locked;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    
    }
}
