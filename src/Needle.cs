/*
 * Straight-flying projectile that raycasts one frame's travel ahead. It bursts any Bubble it hits
 * and is destroyed on any hit or after 20 seconds.
 */
using UnityEngine;

public class Needle : Bullet
{
    public float speed = 20f;

    private void Start()
    {
        Destroy(gameObject, 20f);
    }

    private void Update()
    {
        float distance = speed * Time.deltaTime;
        var direction = transform.forward;
        if (Physics.Raycast(transform.position, direction, out RaycastHit hit, distance))
        {
            var bubble = hit.collider.attachedRigidbody?.GetComponent<Bubble>();
            if (bubble != null) bubble.Burst();

            Destroy(gameObject);
        }
        else
        {
            transform.position += direction * distance;
        }
    }
}
