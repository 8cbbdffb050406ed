/*
 * Marker component; colliders that carry it press any SolidButton they overlap.
 */
using UnityEngine;

public class SolidButtonActivator : MonoBehaviour
{
}
