/*
 * Bursts any Bubble whose rigidbody's collider enters this trigger.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        var bubble = other.attachedRigidbody?.GetComponent<Bubble>();
        if (bubble != null) bubble.Burst();
    }
}
