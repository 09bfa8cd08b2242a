/*
 * Makes a magnet tile that captures a ball into orbit. Each frame, Update looks for an object
 * named "BasicBall(Clone)" within 2.5 units. When a new ball arrives, it builds an OrbitalEllipse,
 * moves the ball onto it, cuts the ball's velocity to a quarter and adds the orbit velocity. The
 * Orbit coroutine then pulls that ball toward the tile every physics step. oldBall and
 * enteredOrbit stop the same ball from being captured again.
 */
using UnityEngine;
using System.Collections;

public class MagnetMinusBlock : BlockInfo {
	private bool circularOrbit = false;
	private float radius = 2.5f;
	private float startingAngle;
	public float power = 0.4f;
	public bool counterclockwise = false;
	private bool enteredOrbit = false;
	private OrbitalEllipse ellipse;
	private OrbitState orbitState;
	private GameObject oldBall;
	public float orbitSpeed = 10f;
	public float gravityConstant = 2f;
	private float apsisDistance = 1f;
	private bool ballInOrbit = false;

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Draws 180 segments of one degree each, for angles 0 to 180, which is the upper half of a
	/// circle of radius r. It must run inside a GL drawing context.
	/// </summary>
	void DrawCircle(int originX, int originY, int r){
		GL.Begin(GL.LINES);

		for (int i = 0; i < 180; i++){

			Vector2 vectorStart = new Vector2(0, 0);
			vectorStart.x = r * Mathf.Cos(i * Mathf.Deg2Rad) + originX;
			vectorStart.y = r * Mathf.Sin(i * Mathf.Deg2Rad) + originY;
			GL.Vertex3(vectorStart.x, vectorStart.y, 0);
			vectorStart.x = r * Mathf.Cos(i * Mathf.Deg2Rad + Mathf.Deg2Rad) + originX;
			vectorStart.y = r * Mathf.Sin(i * Mathf.Deg2Rad + Mathf.Deg2Rad) + originY;
			GL.Vertex3(vectorStart.x, vectorStart.y, 0);
		}
		GL.End();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 center = transform.position;
		Collider [] hitColliders = Physics.OverlapSphere(center, radius);
		foreach(Collider hit in hitColliders)
        {
			if(hit.gameObject.name == "BasicBall(Clone)"){
				// Capture happens only for the first ball or for a ball different from the last
				// one captured.
				if(!enteredOrbit || oldBall != hit.gameObject){
					if(hit.transform.position.x < transform.position.x){
						counterclockwise = true;
					}else{
						counterclockwise = false;
					}
					ellipse = new OrbitalEllipse(transform.position, hit.transform.position, apsisDistance, circularOrbit);
					// The ending apsis is kept across captures, so each new ellipse starts from
					// the previous one's value.
					apsisDistance = ellipse.endingApsis;
					ellipse.Update(transform.position, hit.transform.position, apsisDistance, circularOrbit);
					hit.transform.position = ellipse.GetPosition(startingAngle, transform.position);
					orbitState = new OrbitState(startingAngle, this, ellipse);
					hit.rigidbody.velocity = hit.rigidbody.velocity / 4f;
					hit.rigidbody.AddForce(orbitState.velocity, ForceMode.VelocityChange);
					oldBall = hit.gameObject;
					enteredOrbit = true;
					// Stops any earlier Orbit by name, so only one pull runs at a time. The return
					// then ends the scan after this capture.
					StopCoroutine("Orbit");
					StartCoroutine("Orbit", hit);
					return;
				}
			}
		}
	}

	IEnumerator Orbit(Collider hit){
		// Loops until oldBall is null, which in Unity includes a destroyed object.
		while(oldBall != null){
			Vector3 difference = hit.transform.position - transform.position;
			// Inverse-square pull toward the tile. With the defaults and a 0.02 s fixed step, 5 ×
			// 10 × 2 × 0.02 = 2. At 2 units away, that gives a velocity change of 2 / 4 = 0.5 per
			// step.
			Vector3 force = -difference.normalized * 5 * orbitSpeed * gravityConstant * Time.fixedDeltaTime/ difference.sqrMagnitude;
			// Skips forces whose components all print as 0.0 at one decimal place. For example, a
			// force of (0.04, 0, 0) prints as "(0.0, 0.0, 0.0)" and is not applied.
			if(force.ToString() != "(0.0, 0.0, 0.0)"){
				hit.rigidbody.AddForce(force, ForceMode.VelocityChange);
			}

			yield return new WaitForFixedUpdate();
		}
	}
}
