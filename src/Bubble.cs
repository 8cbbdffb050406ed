/*
 * Moves a fired bubble with physics forces and plays its sound clips. All tuning values, the clips
 * and the rigidbody come from the BubbleBinding, which must be assigned before Start.
 */
using UnityEngine;

public class Bubble : Bullet
{
    public BubbleBinding binding;

    protected float startTime;
    public Rigidbody rb => binding.rb;
    /// <summary>
    /// Seconds since Start. It samples speedOverTime, so curve time 0 is the moment the bubble
    /// spawned.
    /// </summary>
    public float time => Time.time - startTime;

    protected virtual void Start()
    {
        startTime = Time.time;
        GameManager.instance.PlayAudioEffect(binding.spawnClip);
    }

    protected virtual void Update()
    {
        float acceleration = binding.speedOverTime.Evaluate(time);
        rb.AddForce(transform.forward * acceleration * binding.speed * Time.deltaTime);
        rb.AddForce(Vector3.down * binding.gravity * Time.deltaTime, ForceMode.Acceleration);
    }

    public virtual void Burst()
    {
        GameManager.instance.PlayAudioEffect(binding.destroyClip);
        Destroy(gameObject);
    }
}
