/*
 * Every frame activates the on object when its ValueProvider is true, and the off object
 * otherwise.
 */
using UnityEngine;

public class Light : MonoBehaviour
{
    public ValueProvider value;
    public GameObject on;
    public GameObject off;

    private void Update()
    {
        on.SetActive(value.value);
        off.SetActive(!value.value);
    }
}
