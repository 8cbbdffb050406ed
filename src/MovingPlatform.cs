/*
 * Slides the anchor at constant speed toward point b while its ValueProvider is true, and back
 * toward a otherwise. It draws the a–b path as a gizmo.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public float speed = 2f;
    public Transform anchor;
    public Transform a;
    public Transform b;
    public ValueProvider value;

    private void Update()
    {
        var target = value.value ? b : a;
        anchor.position = Vector3.MoveTowards(anchor.position, target.position, speed * Time.deltaTime);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        Gizmos.DrawLine(a.position, b.position);
    }
}
