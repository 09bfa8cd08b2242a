using UnityEngine;

/// <summary>
/// Tags a ball with ballID. BallLibrary matches on the object name, not ballID.
/// </summary>
public class BallInfo : MonoBehaviour
{
    public string ballID;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
