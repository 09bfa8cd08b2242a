/*
 * Removes this metal block from its tile map once Hit is called with melt set to true. Update does
 * the removal, using the x, y cell and map stored on the OrientedBlock component.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;


public class MetalBlock : BlockInfo {

	private bool destroyObject;
    // Use this for initialization
    void Start()
    {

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
		}
	
		
    }

	public void Hit(bool melt)
	{
		destroyObject = melt;
		
	}

}
