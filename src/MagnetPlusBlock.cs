using UnityEngine;

public class MagnetPlusBlock : BlockInfo {

    public float radius = 3.0f;
    public float power = 0.4f;

    // Use this for initialization
    void Start()
    {

    }

    // Called at each fixed physics step, so the push doesn't grow with the frame rate
    void FixedUpdate()
    {
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            // Force is |velocity.y| * 100 / power, so vy of -2 with power 0.4 gives 500. A body
            // with no vertical speed gets no push.
            if (hit.rigidbody)
                hit.rigidbody.AddExplosionForce(Mathf.Abs(hit.rigidbody.velocity.y *100 / power), explosionPos, radius, 3.0f); 

        }
    }

}
