using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;


public class SpikeBlock : BlockInfo {

     /*
     * Blocks that has 4 Direction
     * eg spikes
     * 
     * 
     * Directions: Down , Up, Left, Right
    */


    public enum SpikeRotaion { Up, Down, Left, Right };

    public SpikeRotaion spikeRotation;
    public GameObject child;

    // Use this for initialization
    protected override void Start()
    {
        //spike block is the first child
        child = transform.GetChild(0).gameObject;

        // The collider becomes a thin box, about 0.8 by 0.31 by 0.9, raised 0.26 along local y. It
        // is local, so it turns with the rotation below and stays on the spike side.
        BoxCollider bc = (BoxCollider) gameObject.GetComponent(typeof(BoxCollider));
        
        bc.center = new Vector3(0,0.26f,0);
        bc.size = new Vector3(0.8f,0.3076669f,0.9f);
        //spikes rotation     
        switch (spikeRotation)
        {
            // Up is 0°, Down 180°, Left 270° and Right 90° about z.
            case SpikeRotaion.Up:
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case SpikeRotaion.Down:
                transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
            case SpikeRotaion.Left:
                transform.localRotation = Quaternion.Euler(0, 0, 270);
                break;
            case SpikeRotaion.Right:
                transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
            default:
                break;

        }          

        child = transform.GetChild(0).gameObject;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }
    //Called from hit check tofind the real child or char

    public void Hit()
    {

    }

   

}
