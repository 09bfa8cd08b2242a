/*
 * Makes a gas tile that poisons the tiles directly left and right of it in the block grid. Start
 * swaps both neighbours' normal cloud sprites for green infected ones and starts ReleaseGas.
 * ReleaseGas then loops forever. Each pass plays the gas animation and particles, marks both
 * neighbours infected, and shows skulls and fire on them. It also schedules StopGasing, which
 * clears the infected flags and stops the fire. The neighbours are found again from the
 * OrientedBlock coordinates on every pass. The `child` field set in Start is what the coroutine
 * animates.
 */
using System.Collections;
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;
using UnityEngine;
using System.Collections.Generic;

public class GasBlock : BlockInfo
{
	/// <summary>
	/// The gas sprite object, looked up in Start. ReleaseGas plays its explosion animation and the
	/// particle systems nested under it.
	/// </summary>
	public GameObject child;
	bool gasing = false;

	// Use this for initialization
	void Start () {
		// Relies on the prefab having a "Gas" child that holds "Sprite (gas)". If either is
		// missing, FindChild returns null and the .gameObject access throws.
		child = transform.FindChild("Gas").FindChild("Sprite (gas)").gameObject;

		// Started by name, so it can be stopped with StopCoroutine("ReleaseGas"). Its first burst
		// comes only after its opening 3.5 s wait.
		StartCoroutine("ReleaseGas");

		// Grid position of this tile. The neighbours are read at x+1 and x-1 on the same row, at
		// depth 0.
		int x = GetComponent<OrientedBlock>().x;
        int y = GetComponent<OrientedBlock>().y;
		BlockMap map = GetComponent<OrientedBlock>().blockMap;

		// Neither neighbour is checked for null. This tile needs a block on both sides for Start
		// to finish.
		Block pBlock = BlockUtilities.GetBlockAt(map, x+1, y, 0);	// Positive block (to the right)
        Block mBlock = BlockUtilities.GetBlockAt(map, x-1, y, 0);	// Negative block (to the left)

		/* Get rid of fire & clouds */
		pBlock.transform.FindChild("Cloud").FindChild("Sprite (1)").gameObject.SetActive(false);
		// Each pair applies the same change to the right neighbour (pBlock) and the left one
		// (mBlock). These swaps match the ones ReleaseGas repeats on every burst.
		mBlock.transform.FindChild("Cloud").FindChild("Sprite (1)").gameObject.SetActive(false);

		pBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud back)").gameObject.SetActive(false);
		mBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud back)").gameObject.SetActive(false);

		pBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud blue)").gameObject.SetActive(false);
		mBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud blue)").gameObject.SetActive(false);

		/* Add new poison-green colored clouds */
		pBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudFront)").gameObject.SetActive(true);
		mBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudFront)").gameObject.SetActive(true);

		pBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudBack)").gameObject.SetActive(true);
		mBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudBack)").gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Empty body: a hit has no effect on a gas block.
	/// </summary>
	public void Hit() {
	
	}

	/// <summary>
	/// One pass takes 3.5 + 0.75 + 0.4 = 4.65 s before the neighbours are infected. The infection
	/// then lasts 1.5 s, so it ends about 3.15 s before the next pass infects them again.
	/// </summary>
	IEnumerator ReleaseGas() {
		while(true) {
			yield return new WaitForSeconds(3.5f);
			// forward = true sets the clip speed to 1 before playing it.
			PlayAnimation(child.gameObject, "GasExplosionAnimation", true);
			yield return new WaitForSeconds(0.75f);
			// These three particle bursts start 0.75 s after the gas animation.
			child.transform.FindChild("GasExplosion").gameObject.particleSystem.Play();
			child.transform.FindChild("CFX2_PoisonCloud").gameObject.particleSystem.Play();
			child.transform.FindChild("CFXM3_Fireball_A").gameObject.particleSystem.Play();
			yield return new WaitForSeconds(0.4f);
			gasing = true;
			// Scheduled with Invoke and not awaited, so the loop continues at once. StopGasing
			// runs 1.5 s later, well before the next 4.65 s pass.
			this.Invoke("StopGasing", 1.5f);

			int x = GetComponent<OrientedBlock>().x;
        	int y = GetComponent<OrientedBlock>().y;
			BlockMap map = GetComponent<OrientedBlock>().blockMap;

			Block pBlock = BlockUtilities.GetBlockAt(map, x+1, y, 0);	// Positive block (to the right)
	        Block mBlock = BlockUtilities.GetBlockAt(map, x-1, y, 0);	// Negative block (to the left)
			// Both neighbours must carry a NormalBlock component. This is the flag StopGasing
			// resets.
			pBlock.GetComponent<NormalBlock>().infected = true;
			mBlock.GetComponent<NormalBlock>().infected = true;

			/* Get rid of fire & clouds */
			pBlock.transform.FindChild("Cloud").FindChild("Sprite (1)").gameObject.SetActive(false);
			mBlock.transform.FindChild("Cloud").FindChild("Sprite (1)").gameObject.SetActive(false);

			pBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud back)").gameObject.SetActive(false);
			mBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud back)").gameObject.SetActive(false);
			
			pBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud blue)").gameObject.SetActive(false);
			mBlock.transform.FindChild("Cloud").FindChild("Sprite (cloud blue)").gameObject.SetActive(false);

			/* Add new poison-green colored clouds */
			pBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudFront)").gameObject.SetActive(true);
			mBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudFront)").gameObject.SetActive(true);

			pBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudBack)").gameObject.SetActive(true);
			mBlock.transform.FindChild("Cloud").FindChild("Sprite (InfectedCloudBack)").gameObject.SetActive(true);

			/* Add skulls */
			pBlock.transform.FindChild("Cloud").FindChild("Skull").gameObject.SetActive(true);
			// StopGasing never hides the skulls or the green clouds, so they stay visible between
			// bursts. Only the fire and the infected flags are undone.
			mBlock.transform.FindChild("Cloud").FindChild("Skull").gameObject.SetActive(true);

			PlayAnimation(pBlock.transform.FindChild("Cloud").FindChild("Skull").gameObject, "CloudSkullAnimation", true);
			PlayAnimation(mBlock.transform.FindChild("Cloud").FindChild("Skull").gameObject, "CloudSkullAnimation", true);

			Debug.Log("RIGHT BLOCK " + mBlock.gameObject.name);
			// Fire keeps playing until StopGasing calls Stop on the same two systems.
			mBlock.transform.FindChild("Cloud").FindChild("Fire").gameObject.particleSystem.Play();
			pBlock.transform.FindChild("Cloud").FindChild("Fire").gameObject.particleSystem.Play();
		}
	}

	/// <summary>
	/// Recomputes the same two neighbours from the grid instead of storing them. It undoes only the
	/// infected flags and the fire.
	/// </summary>
	void StopGasing() {
		int x = GetComponent<OrientedBlock>().x;
		int y = GetComponent<OrientedBlock>().y;
		BlockMap map = GetComponent<OrientedBlock>().blockMap;

		Block pBlock = BlockUtilities.GetBlockAt(map, x+1, y, 0);	// Positive block (to the right)
        Block mBlock = BlockUtilities.GetBlockAt(map, x-1, y, 0);	// Negative block (to the left)

		pBlock.GetComponent<NormalBlock>().infected = false;
		mBlock.GetComponent<NormalBlock>().infected = false;

		mBlock.transform.FindChild("Cloud").FindChild("Fire").gameObject.particleSystem.Stop();
		pBlock.transform.FindChild("Cloud").FindChild("Fire").gameObject.particleSystem.Stop();
	}

	/// <summary>
	/// Uses the legacy Animation component, so AnimationName must be a clip on go. Backward play
	/// sets speed to -1 and moves time to the clip length, so the clip runs from its end to its
	/// start.
	/// </summary>
	void PlayAnimation(GameObject go, string AnimationName, bool forward){
		if(forward){
			go.animation[AnimationName].speed = 1;
			go.animation.Play(AnimationName);
		}
		else{
			go.animation[AnimationName].speed = -1;
			go.animation[AnimationName].time = go.animation[AnimationName].length;
			go.animation.Play(AnimationName);
		}
	}
}
