/*
 * Ends the level when a collider whose rigidbody carries PlayerController enters the trigger.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.attachedRigidbody?.GetComponent<PlayerController>() != null)
        {
            GameManager.instance.Finish();
        }
    }
}
