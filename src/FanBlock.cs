/*
 * Sets up a fan block: it plays the fan animation loaded from Resources, widens the trigger area
 * and turns the block to the chosen direction, starting that direction's own particle system. Hit
 * does nothing.
 */
using UnityEngine;

public class FanBlock : BlockInfo {

    public enum FanRotaion
    {
        Up,
        Down,
        Left,
        Right
    }

    public GameObject child;

    public FanRotaion fanRotation;

    protected override void Start()
    {
        child = transform.GetChild(0).gameObject;
        Transform t = transform;

        AnimationClip clip = (AnimationClip)Instantiate(Resources.Load("FanAnimation"));
        clip.name = "FanAnimation";

        transform.FindChild("FanBlock").animation.clip = clip;
        transform.FindChild("FanBlock").animation.AddClip(clip, "FanAnimation");
        transform.FindChild("FanBlock").animation.Play();

        BoxCollider collider = (BoxCollider)gameObject.GetComponent(typeof(BoxCollider));
        // The collider is stretched to 3.5 along local x; the rotation below turns it along with
        // the block.
        collider.size = new Vector3(3.5f, 1.0f, 1.0f);

        

        // Right 0, Down 90, Left 180, Up 270 degrees around z, and each case plays the particle
        // system named for its direction.
        switch (fanRotation)
        {
            case FanRotaion.Right:
                t.localRotation = Quaternion.Euler(0, 0, 0);
                ParticleSystem p = transform.FindChild("zFan Particles Right").GetComponent<ParticleSystem>();
                p.Play();
                break;
            case FanRotaion.Down:
                t.localRotation = Quaternion.Euler(0, 0, 90);
                p = transform.FindChild("zFan Particles Down").GetComponent<ParticleSystem>();
                p.Play();
                break;
            case FanRotaion.Left:
                t.localRotation = Quaternion.Euler(0, 0, 180);
                p = transform.FindChild("zFan Particles Left").GetComponent<ParticleSystem>();
                p.Play();
                break;
            case FanRotaion.Up:
                t.localRotation = Quaternion.Euler(0, 0, 270);
                p = transform.FindChild("zFan Particles Up").GetComponent<ParticleSystem>();
                p.Play();
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Hit()
    {
    }
}
