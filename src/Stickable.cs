/*
 * Marker component; sticky bubbles attach fixed joints to rigidbodies that carry it.
 */
using UnityEngine;

public class Stickable : MonoBehaviour
{
}
