/*
 * Empty base type that Gun spawns; Bubble and Needle derive from it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
}
