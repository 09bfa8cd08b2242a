/*
 * Orbits the object around rotationCenter about the world up axis, at speed degrees per second.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
	/// <summary>
	/// The flag is static, so setting it pauses or resumes every instance at once.
	/// </summary>
	public static bool rotating = true;
	public Transform rotationCenter;
	public float speed = 30;
	
	void Update ()
	{
		if (rotating)
		{
			transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
		}
	}
}
