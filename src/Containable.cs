/*
 * Marks a rigidbody that a container bubble can capture; SetTrigger toggles all its listed
 * colliders.
 */
using UnityEngine;

public class Containable : MonoBehaviour
{
    public Rigidbody rb;
    public Collider[] colliders;

    public void SetTrigger(bool value)
    {
        foreach (Collider item in colliders)
        {
            item.isTrigger = value;
        }
    }
}
