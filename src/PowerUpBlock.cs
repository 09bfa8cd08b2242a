/*
 * Power-up block that, once hit with melt set to true, removes itself from its map cell in Update
 * and adds five to the timer label's originalTime.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;


public class PowerUpBlock : BlockInfo {

	private bool destroyObject;
	private GameObject timerLabel;

    // Use this for initialization
    void Start()
    {
		timerLabel = GameObject.Find("TimerLabel");
    }

    // Update is called once per frame
    void Update()
    {
	
		if(destroyObject)
		{	
			int x = GetComponent<OrientedBlock>().x;
			int y = GetComponent<OrientedBlock>().y;
		
			BlockMap blockMapInstance = GetComponent<OrientedBlock>().blockMap;
			BlockUtilities.RemoveBlockFromMap(blockMapInstance, x,y,0); 
			timerLabel.GetComponent<TimerLabelScript>().originalTime += 5; 
			// Clearing the flag makes the removal and the time bonus happen once per hit.
			destroyObject = false;
			
		}
	
		
    }

	public void Hit(bool melt)
	{
		destroyObject = melt;
		
	}

}
