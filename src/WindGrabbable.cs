using UnityEngine;

/**
 * a component that marks a rigidbody as one a wind's center can pull in and hold.
 */
public class WindGrabbable : MonoBehaviour { }
