/*
 * Holds the per-prefab tuning, rigidbody and audio clips that Bubble reads each frame.
 */
using UnityEngine;

public class BubbleBinding : MonoBehaviour
{
    public Rigidbody rb;
    public AnimationCurve speedOverTime;
    public AudioClip spawnClip;
    public AudioClip destroyClip;
    public float speed = 100f;
    public float gravity = 5f;
}
