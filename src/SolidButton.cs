/*
 * Pressure button: each frame it counts as pressed while any collider with a SolidButtonActivator
 * overlaps its rotated area box. The anchor eases toward b when pressed and toward a when not.
 */
using System.Linq;
using UnityEngine;

public class SolidButton : MonoBehaviour
{
    public BoxCollider area;
    public Transform anchor;
    public Transform a;
    public Transform b;
    public bool value;
    public float smooth = 10f;

    private void Update()
    {
        var colliders = Physics.OverlapBox(area.transform.position, area.size / 2f, area.transform.rotation);
        value = colliders.Any(e => e.GetComponent<SolidButtonActivator>() != null);
        var target = value ? b : a;
        anchor.position = Vector3.Lerp(anchor.position, target.position, smooth * Time.deltaTime);
    }
}
