/*
 * Caches the block's first child before running the shared BlockInfo start-up; Hit has an empty
 * body.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;

public class MultiBallBlock : BlockInfo {

	public bool wasHit;
    public GameObject child;

    // Use this for initialization
    protected override void Start()
    {
        child = transform.GetChild(0).gameObject;
        base.Start();
      
    }

   



	public void Hit(){
	
		
	}


    
}
