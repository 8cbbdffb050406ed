/*
 * Makes a bubble that captures one Containable rigidbody. It counts against the level's bubble
 * limit, holds the captured body kinematic as its child, and moves any FixedJoint aimed at that
 * body onto the bubble. On destruction it releases the body and points those joints back at it.
 * Awake reads game.level, so a level must already be registered with GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleContainer : Bubble
{
    public Collider body;
    public float stickAfter = 0.1f;
    public Containable containable;
    public float smooth = 10f;

    /// <summary>
    /// Set when Awake rejects this bubble for being over the limit, so the trigger handler ignores
    /// it until the deferred Destroy takes effect.
    /// </summary>
    private bool destroyed;

    public GameManager game => GameManager.instance;

    private void Awake()
    {
        if (game.level.bubbles.Count < game.level.maxBubbles)
        {
            game.level.bubbles.Add(this);
        }
        else
        {
            Destroy(gameObject);
            destroyed = true;
        }
    }

    private void OnDestroy()
    {
        game.level.bubbles.Remove(this);

        if (containable != null)
        {
            containable.transform.SetParent(null);
            containable.rb.isKinematic = false;
            containable.SetTrigger(false);

            // Joints that were redirected to this bubble's rigidbody on capture are handed back to
            // the released body so they stay attached.
            foreach (FixedJoint item in FindObjectsOfType<FixedJoint>())
            {
                if (item.connectedBody == rb)
                {
                    item.connectedBody = containable.rb;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (destroyed) return;
        // Ignores overlaps during the first stickAfter seconds; with the default 0.1, anything
        // touching at spawn is skipped.
        if (Time.time - startTime < stickAfter) return;
        if (containable != null) return;

        var found = collider?.attachedRigidbody?.GetComponent<Containable>();
        if (found != null && collider.attachedRigidbody != null && !collider.attachedRigidbody.isKinematic)
        {
            containable = found;
            transform.position = containable.transform.position;
            containable.rb.isKinematic = true;
            containable.rb.transform.SetParent(transform);
            containable.SetTrigger(true);
            // Clearing excludeLayers lets the bubble's body collide with every layer once it holds
            // something.
            body.excludeLayers = 0;

            foreach (FixedJoint item in FindObjectsOfType<FixedJoint>())
            {
                if (item.connectedBody == containable.rb)
                {
                    item.connectedBody = rb;
                }
            }
        }
    }
}
