using UnityEngine;

public class OneStepFallBlock : BlockInfo {

    public AudioClip hitSound;
    public bool hitBool;
    int hitCount;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision c)
    {
        if(c.gameObject.tag == "SpikeBlock")
        {
            hitCount++;//we need two hits before fall
            if (!hitBool)//to prevent many sounds
                NGUITools.PlaySound(hitSound,1f,1f);
                // hitBool becomes true on the second spike contact. From then on the hit sound no
                // longer plays.
                if (hitCount > 1)
                {
                    hitBool = true;

                }
        }
    }

    public void hit()
    {

        // With gravity on and kinematics off, physics drops the block.
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
  

    }

}
