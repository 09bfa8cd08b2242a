/*
 * Runs a portal's activation cycle. Hit disables a collider and plays PortalActivation forward.
 * After 0.6 seconds OpenPortal plays the clip backward and dims the effect sprite. After 2 seconds
 * EnableCollider restores the tint and re-enables the collider. Orange portals get their own tint,
 * and every other colour shares the white one.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;


public class PortalBlock : BlockInfo {

    public enum PortalColor { Blue, Orange, Pink, White };

    public PortalColor portalColor;
    public GameObject child;

    // Use this for initialization
    protected override void Start()
    {
        //portal is the first child
        child = transform.FindChild("Portal").gameObject;

        //unparent child 1 from child 0 -> so both wont rotate
        child.transform.FindChild("Portal1").parent = transform;
       
        switch (portalColor)
        {

            case PortalColor.Orange:


                child.transform.FindChild("PortalEffect").GetComponent<UISprite>().color = new Color(255,255,0,255);

                break;

            default:
                break;

        }          

        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Hit()
    {
        // A moving block uses blockChild's collider and a still one uses its own; EnableCollider
        // repeats this same test when switching the collider back on.
        if (MovingLeft !=0 || MovingRight!=0)
            blockChild.collider.enabled = false;
        else
            this.collider.enabled = false;
      
        child.animation["PortalActivation"].speed = 1;
        child.animation.Play("PortalActivation");

        Invoke("OpenPortal", 0.6f);
        Invoke("EnableCollider", 2);
    }

    void OpenPortal()
    {
        // A negative speed, starting from the clip's length, plays the activation clip backward to
        // its start.
        child.animation["PortalActivation"].speed = -1;
        child.animation["PortalActivation"].time = child.animation["PortalActivation"].length;
        child.animation.Play("PortalActivation");

        switch (portalColor)
        {

            case PortalColor.Orange:

                // An alpha of 0.2 keeps the effect faint while the portal is open.
                child.transform.FindChild("PortalEffect").GetComponent<UISprite>().color = new Color(255, 255, 0, 0.2f);
            
                break;

            default:
                child.transform.FindChild("PortalEffect").GetComponent<UISprite>().color = new Color(255, 255, 255, 0.2f);
                break;

        }                  
    }

    void EnableCollider()
    {
        switch (portalColor)
        {

            case PortalColor.Orange:

                child.transform.FindChild("PortalEffect").GetComponent<UISprite>().color = new Color(255, 255, 0, 255);
             
                break;

            default:
                child.transform.FindChild("PortalEffect").GetComponent<UISprite>().color = new Color(255, 255, 255, 255);
                break;

        }
        if (MovingLeft !=0 || MovingRight!=0)
            blockChild.collider.enabled = true;
        else
            this.collider.enabled = true;
    }

   

}
