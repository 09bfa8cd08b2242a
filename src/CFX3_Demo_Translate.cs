/*
 * Gives the object a random starting orientation on the axes picked by rotation, then moves it
 * along its local axis.
 */
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour
{
	public float speed = 30;
	public bool gravity = false;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	Vector3 dir;
	
	// Use this for initialization
	void Start ()
	{
		dir = new Vector3(Random.Range(0.0f,360f), Random.Range(0.0f,360f), Random.Range(0.0f,360f));
		// Scale multiplies each component, so the default forward keeps only the random Z angle;
		// for example, (120,45,300) becomes (0,0,300).
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Movement is frame-rate independent, at speed units per second along axis.
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
