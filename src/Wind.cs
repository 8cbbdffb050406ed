/*
 * Pushes the first rigidbody hit by a forward ray, up to maxLength. The push is scaled by
 * forceOverDistance at the hit's fraction of that length. When force is negative and a center is
 * set, Update also pulls each WindGrabbable body within centerRadius toward center. Gizmos draw
 * the ray, cut at any hit, and the center sphere.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    public float maxLength = 8f;
    public float force = 100f;
    public AnimationCurve forceOverDistance;
    public Transform center;
    public float centerRadius;
    public float centerSmooth = 10f;

    private void FixedUpdate()
    {
        if (Physics.Raycast(transform.position, transform.forward, out var hit, maxLength))
        {
            if (hit.rigidbody != null)
            {
                // A hit at 4 of 8 units samples the curve at 0.5, and the result is further scaled
                // by fixedDeltaTime.
                hit.rigidbody.AddForce(transform.forward * this.force * forceOverDistance.Evaluate(hit.distance / maxLength) * Time.fixedDeltaTime);
            }
        }
    }

    private void Update()
    {
        if (center != null && centerRadius > 0 && force < 0)
        {
            foreach (var collider in Physics.OverlapSphere(center.position, centerRadius))
            {
                var rigidbody = collider.attachedRigidbody;
                if (rigidbody != null && !rigidbody.isKinematic)
                {
                    if (rigidbody.GetComponent<WindGrabbable>() != null)
                    {
                        // Zeroing velocity every frame stops physics from carrying the body off
                        // while it eases in. With centerSmooth 10 at 0.02 s per frame, it covers
                        // 20% of the remaining gap.
                        rigidbody.velocity = Vector3.zero;
                        rigidbody.position = Vector3.Lerp(rigidbody.position, center.position, centerSmooth * Time.deltaTime);
                    }
                }
            }
        }
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        var dist = maxLength;
        if (Physics.Raycast(transform.position, transform.forward, out var hit, maxLength))
        {
            dist = hit.distance;
        }
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * dist);
        if (center != null)
        {
            Gizmos.DrawWireSphere(center.position, centerRadius);
        }
    }
}
