/*
 * Marker component; PlayerController counts an overlap with it as standing on ground.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
}
