/*
 * Makes a laser tile aimed by laserRotation. Its beam switches On, Off and Heating on its own
 * timers. Start caches the child parts and reparents them under the laser sprite so they move and
 * turn with it. It then rotates the tile and either starts ChangeLaserState or, when offTime is 0
 * or less, switches the beam on for good. Each frame, Update casts a ray along the facing and
 * stretches the line renderers and box collider to the first obstacle. Update handles only length,
 * while the coroutine decides what is visible.
 */
using System.Collections;
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;
using UnityEngine;
using System.Collections.Generic;

public class LaserBlock : BlockInfo {
	
	protected EntityController controller;
	public LaserBlock.LaserRotaion laserRotation;
	public LaserBlock.LaserState laserState;
	/// <summary>
	/// Phase lengths in seconds for the state cycle. With the defaults of 3, 3 and 2, one full
	/// On–Off–Heating cycle lasts 8 s.
	/// </summary>
	public float offTime = 3f; 
	public float onTime = 3f; 
	public float heatTime = 2f;
    public GameObject child;
    public GameObject child2;
	private OrientedBlock block;
	private GameObject laserBeam;
	private GameObject laserBeam2;
	private LineRenderer lineRenderer;
	private LineRenderer lineRenderer2;
	private BoxCollider boxCollider;
	private GameObject laserCollision;
	private GameObject LaserParticles;
	private GameObject LaserWarmup;
	private GameObject LaserShooting;
	
	/// <summary>
	/// Start maps these to z rotations of 180, 270, 0 and 90 degrees for Right, Down, Left and Up.
	/// </summary>
	public enum LaserRotaion{
		Right,
		Down,
		Left,
		Up,
	}
	
	/// <summary>
	/// While the coroutine waits, this field already holds the next phase to run, not the one
	/// currently shown.
	/// </summary>
	public enum LaserState{
		Off,
		On,
		Heating
	}
	
	// Use this for initialization
	protected virtual void Start () {
		child = transform.FindChild("Laser").FindChild("Sprite (laser)").gameObject;
        child2 = transform.FindChild("Laser").FindChild("Sprite (laser)").gameObject;
		laserCollision = transform.FindChild("LaserCollision").gameObject;
		laserBeam = transform.FindChild("LaserBeam").gameObject;
		laserBeam2 = transform.FindChild("LaserBeam2").gameObject;
		LaserWarmup = transform.FindChild("Warmup").gameObject;
		LaserShooting = transform.FindChild("Shooting").gameObject;
		LaserParticles = transform.FindChild("Particles").gameObject;
		lineRenderer = (LineRenderer)laserBeam.GetComponent(typeof(LineRenderer));
		lineRenderer2 = (LineRenderer)laserBeam2.GetComponent(typeof(LineRenderer));
		boxCollider = (BoxCollider)laserBeam.GetComponent(typeof(BoxCollider));
		
		// Reparented under the laser sprite so these effects follow the sprite's transform instead
		// of the tile root.
		LaserWarmup.transform.parent = child.transform;
		LaserShooting.transform.parent = child.transform;
		laserBeam2.transform.parent = child.transform;
		laserBeam.transform.parent = child.transform;
		laserCollision.transform.parent = child.transform;
		
		controller = EntityController.GetInstance();
        block = this.gameObject.GetComponent<OrientedBlock>();
        int x = block.x;
        int y = block.y;
        int z = 0;

		switch (laserRotation){
			case LaserRotaion.Right:
				// The raycasts in Update follow this mapping. Right casts toward -x and Left
				// toward +x, matching the 180 and 0 degree turns.
				transform.localRotation = Quaternion.Euler(0, 0, 180);
			    break;
			case LaserRotaion.Down:
				transform.localRotation = Quaternion.Euler(0, 0, 270);
			    break;
			case LaserRotaion.Left:
				transform.localRotation = Quaternion.Euler(0, 0, 0);
			    break;
			case LaserRotaion.Up:
				transform.localRotation = Quaternion.Euler(0, 0, 90);
			    break;
			default:
				break;
		}
		
		// The cycle begins at On, so the first coroutine pass turns the beam on at once.
		laserState = LaserState.On;
		// When offTime is 0 or less, no cycle runs and the beam stays on from Start onward.
		if(offTime > 0)
		{
			StartCoroutine("ChangeLaserState");
		}else 
		{
			laserBeam2.SetActive(true);
			laserBeam.SetActive(true);
			lineRenderer.enabled = true;
			boxCollider.enabled = true;
			lineRenderer.SetWidth(0.15f, 0.15f);
			lineRenderer.renderer.material.color = new Color(1f, 0.13333334f, 0.13333334f, 1f);
			laserCollision.SetActive(true);
		}
		
		// Runs after all the setup above, so base.Start sees the final rotation and cached parts.
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		int x = block.x;
        int y = block.y;
        int z = 0;
		Vector3 position = transform.position;
		RaycastHit hit;
		// When both MovingLeft and MovingRight are non-zero, the ray starts from the sprite child
		// instead of the tile root.
		if(MovingLeft != 0 && MovingRight != 0){
			position = child.transform.position;
		}

		switch (laserRotation){
			case LaserRotaion.Right:
			    // The ray starts 0.5 units from the centre, at the tile edge, and can reach up to
			    // 1000 units. The mask ~(1 << 1) skips only layer 1. If nothing is hit, the sizes
			    // from the previous frame stay in place.
			    if (Physics.Raycast(new Vector3(position.x - .5f, position.y , position.z), new Vector3(-100, 0, 0), out hit, 1000f, ~(1 << 1) )) {
					laserCollision.transform.position = hit.point;
					laserCollision.transform.rotation = Quaternion.Euler(0, 270, 270);
					// For example, a hit 4 units away sets the line end at 4.1 and the collider to
					// 4 × 0.2 × 1 with its centre at x = 2. The collider then spans from the
					// origin to the hit point.
					lineRenderer.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					lineRenderer2.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					boxCollider.size = new Vector3(hit.distance, 0.2f, 1f);
					boxCollider.center = new Vector3(boxCollider.size.x / 2, 0, 0);

					
				}	
			    break;
			case LaserRotaion.Down:
				if (Physics.Raycast(new Vector3(position.x, position.y - .5f, position.z), Vector3.down, out hit, 1000f, ~(1 << 1) )) {
					laserCollision.transform.position = hit.point;
					laserCollision.transform.rotation = Quaternion.Euler(90, 0, 0);
					lineRenderer.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					lineRenderer2.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					boxCollider.size = new Vector3(hit.distance, 0.2f, 1f);
					boxCollider.center = new Vector3(boxCollider.size.x / 2, 0, 0);

					
				}
			    break;
			case LaserRotaion.Left:
				if (Physics.Raycast(new Vector3(position.x + .5f, position.y , position.z), new Vector3(100, 0, 0), out hit, 1000f, ~(1 << 1) )) {
					laserCollision.transform.position = hit.point;
					laserCollision.transform.rotation = Quaternion.Euler(0, -270, 270);
					lineRenderer.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					lineRenderer2.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					boxCollider.size = new Vector3(hit.distance, 0.2f, 1f);
					boxCollider.center = new Vector3(boxCollider.size.x / 2, 0, 0);

					
				}	
			    break;
			case LaserRotaion.Up:
				if (Physics.Raycast(new Vector3(position.x, position.y + .5f, position.z), Vector3.up, out hit, 1000f, ~(1 << 1) )) {
					laserCollision.transform.position = hit.point;
					// Up and Down both turn the collision effect to (90, 0, 0). Only the
					// horizontal cases differ, at +270 and -270 degrees.
					laserCollision.transform.rotation = Quaternion.Euler(90, 0, 0);
					lineRenderer.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					lineRenderer2.SetPosition(1, new Vector3(hit.distance + 0.1f, 0f, 0f));
					boxCollider.size = new Vector3(hit.distance, 0.2f, 1f);
					boxCollider.center = new Vector3(boxCollider.size.x / 2, 0, 0);

					
				}			    break;
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// Each switch case sets up its visuals, sets the next state, then waits that phase's time. The
	/// order is On for onTime, then Off for offTime, then Heating for heatTime, and round again.
	/// </summary>
	IEnumerator ChangeLaserState()
	{
		
	    while (true)
	    {
	        switch (laserState)
	        {
	        	case LaserState.On:
					laserBeam.SetActive(true);
					laserBeam2.SetActive(true);
					lineRenderer.enabled = true;
					lineRenderer2.enabled = true;
					LaserShooting.SetActive(true);
					boxCollider.enabled = true;
					lineRenderer.SetWidth(0.15f, 0.15f);
					// Full-strength beam: width 0.15 in a strong red. Heating uses half that width
					// in a paler red.
					lineRenderer.renderer.material.color = new Color(1f, 0.13333334f, 0.13333334f, 1f);
					laserCollision.SetActive(true);
					laserState = LaserState.Off;
		        	yield return new WaitForSeconds(onTime);
		            break;
		        case LaserState.Off:
		        	LaserShooting.SetActive(false);
		        	LaserWarmup.SetActive(false);
					laserBeam.SetActive(false);
					laserBeam2.SetActive(false);
					lineRenderer.enabled = false;
					lineRenderer2.enabled = false;
					boxCollider.enabled = false;
					laserCollision.SetActive(false);
					laserState = LaserState.Heating;
		        	yield return new WaitForSeconds(offTime);
		            break;
		        case LaserState.Heating:
		        	LaserWarmup.SetActive(true);
		            laserState = LaserState.On;
		            lineRenderer.SetWidth(0.075f, 0.075f);
		            lineRenderer.renderer.material.color = new Color(1f, 0.5882353f, 0.5882353f, 1f);
		            // The hit effect stays hidden while warming up, so only the On phase shows it.
		            laserCollision.SetActive(false);
		        	yield return new WaitForSeconds(heatTime);
		            break;
	        }
        }
	}
	
	/// <summary>
	/// Returns true only when the cell is inside the map, the EntityController allows moving there,
	/// and the cell is empty, a null block, or acts as empty. The bounds check runs first, so the
	/// later calls only see valid coordinates.
	/// </summary>
	private bool CanReach(int x, int y, int z){
        if(!BlockUtilities.IsWithinMapBounds(block.blockMap, x, y, z)) {
            return false;
        }
        
        if(!controller.CanMoveTo(x, y, z)) {
            return false;
        }
        
        Block adjacentBlock = BlockUtilities.GetBlockAt(block.blockMap, x, y, z);
        if(adjacentBlock == null || adjacentBlock.isNullBlock || 
           adjacentBlock.actAsEmptyBlock) {
            return true;
        }
        
        return false;
	}
}
