/*
 * Carries loose rigidbodies along with a moving platform by adding its frame-to-frame movement to
 * each non-kinematic body inside the area box.
 */
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour
{
    public BoxCollider area;

    private Vector3 lastPosition;

    private void Start()
    {
        lastPosition = transform.position;
    }

    private void LateUpdate()
    {
        var movement = transform.position - lastPosition;

        if (movement.magnitude > 0)
        {
            var colliders = Physics.OverlapBox(area.transform.position, area.size / 2f);
            var moved = new HashSet<Rigidbody>();
            foreach (var item in colliders)
            {
                // moved.Add returns false for a body that was already shifted, so a body with
                // several colliders moves only once.
                if (item.attachedRigidbody != null && !item.attachedRigidbody.isKinematic && moved.Add(item.attachedRigidbody))
                {
                    item.attachedRigidbody.position += movement;
                }
            }
        }

        lastPosition = transform.position;
    }
}
