/*
 * Abstract boolean source for doors, lights and platforms. Editor gizmos call OnDraw in green, or
 * in red when selected, so subclasses can draw their links.
 */
using UnityEngine;

public abstract class ValueProvider : MonoBehaviour
{
    public abstract bool value { get; }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        OnDraw();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        OnDraw();
    }

    protected virtual void OnDraw()
    {
    }
}
