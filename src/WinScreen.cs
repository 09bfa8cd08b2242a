using UnityEngine;

/// <summary>
/// Win screen component. AnimateFacebookArrow has an empty body.
/// </summary>
public class WinScreen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AnimateFacebookArrow()
    {
    }
}
