using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;

/// <summary>
/// Adds no behaviour; its Start and Update are empty.
/// </summary>
public class SlopeBlock : BlockInfo {

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

   

}
