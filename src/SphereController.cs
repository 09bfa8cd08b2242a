/*
 * Moves a rigidbody ball sideways with a single 150-unit push per GoRight or GoLeft call, tracking
 * which directions are held. While neither is held, Update eases the horizontal velocity to zero
 * over about 0.3 s and keeps y. Touching a MapLimits trigger returns the ball to SphereSpawn's
 * local position at rest.
 */
using UnityEngine;

public class SphereController : MonoBehaviour
{

	Vector3 force;
	private float maxForce = 50;
	private bool RightIsPressed;
	private bool LeftIsPressed;
	private bool isMoving;
	private bool touchedGround;

	public float smoothTime = 0.3f;
	
	private Vector3 velocity = Vector3.zero;


	public GameObject SphereSpawn;

	// Use this for initialization
	void Start ()
	{

	}
	
	void GoRight(){
		isMoving = true;
		RightIsPressed = true;
		rigidbody.AddForce(new Vector3(150, 0, 0));
	}

	void StopRight(){
		// Still moving while the other direction is held.
		isMoving = LeftIsPressed;
		RightIsPressed = false;
	}

	void GoLeft(){
		isMoving = true;
		LeftIsPressed = true;
		rigidbody.AddForce(new Vector3(-150, 0, 0));
	}

	void StopLeft(){
		isMoving = RightIsPressed;
		LeftIsPressed = false;
	}


	void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "MapLimits") {
			transform.localPosition = SphereSpawn.transform.localPosition;
			rigidbody.velocity = Vector3.zero;
		}
	}

	void OnCollisionEnter(Collision c){
		if (c.gameObject.tag == "Ground") {
			// When the ball lands with no direction held, its horizontal velocity is removed at
			// once rather than eased out.
			if(!isMoving){
				touchedGround = true;
				Vector3 dampVelocity = new Vector3(0, rigidbody.velocity.y, 0);
				rigidbody.velocity = dampVelocity;
			}
		}
	}

	void ChangeTouchedGround(){
		touchedGround = false;
	}

	// Update is called once per frame
	void Update ()
	{

		Vector3 targetVelocity = new Vector3 (0, rigidbody.velocity.y, 0);
		if (!isMoving) {
			// The velocity field holds SmoothDamp's running state between frames.
			rigidbody.velocity = Vector3.SmoothDamp (rigidbody.velocity, targetVelocity, ref velocity, 0.3f);
		}
	}
}
