/*
 * Feeds a ValueProvider's value into the animator's Open bool every frame.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Animator animator;
    public ValueProvider value;

    private void Update()
    {
        animator.SetBool("Open", value.value);
    }
}
