/*
 * Makes a bubble that fixes itself with a FixedJoint to each Stickable rigidbody it touches, with
 * at most one joint per body. Each frame it drops joints whose body is gone. When a joined body
 * turns kinematic inside a BubbleContainer, it rejoins to that container's rigidbody instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleSticky : Bubble
{
    public float stickAfter = 0.1f;
    public List<FixedJoint> joints = new List<FixedJoint>();

    protected override void Update()
    {
        base.Update();

        // Iterates backwards so that RemoveAt does not skip the joint after a removed one.
        for (int i = joints.Count - 1; i >= 0; i--)
        {
            if (joints[i].connectedBody == null)
            {
                Destroy(joints[i]);
                joints.RemoveAt(i);
            }
            else if (joints[i].connectedBody.isKinematic)
            {
                var container = joints[i].connectedBody.GetComponentInParent<BubbleContainer>();
                Destroy(joints[i]);
                joints.RemoveAt(i);
                if (container != null)
                {
                    var joint = gameObject.AddComponent<FixedJoint>();
                    joint.connectedBody = container.rb;
                    joints.Add(joint);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (Time.time - startTime < stickAfter)
        {
            // During the first stickAfter seconds other sticky bubbles are ignored, so two bubbles
            // spawned together do not weld at once.
            if (collider.attachedRigidbody?.GetComponent<BubbleSticky>() != null) return;
        }

        if (collider.attachedRigidbody?.GetComponent<Stickable>() != null && collider.attachedRigidbody != null && joints.Find(e => e?.connectedBody == collider.attachedRigidbody) == null)
        {
            var joint = gameObject.AddComponent<FixedJoint>();
            joint.connectedBody = collider.attachedRigidbody;
            joints.Add(joint);
        }
    }
}
