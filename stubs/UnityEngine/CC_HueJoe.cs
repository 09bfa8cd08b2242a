// Stand-in for the CC_HueJoe camera image effect (outside code): CameraHueController only holds it,
// and nothing is drawn here, so it is an empty component.
using UnityEngine;

public class CC_HueJoe : MonoBehaviour
{
}
