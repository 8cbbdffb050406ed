/*
 * Shows the on or off object to match a ValueProvider every frame. It stretches the anchor along
 * local Z to length whenever the inspector validates it.
 */
using UnityEngine;

public class Cable : MonoBehaviour
{
    public ValueProvider value;
    public Transform anchor;
    public GameObject on;
    public GameObject off;

    public float length = 1f;

    public void Build()
    {
        anchor.localScale = new Vector3(1f, 1f, length);
    }

    private void Update()
    {
        on.SetActive(value.value);
        off.SetActive(!value.value);
    }

    private void OnValidate()
    {
        Build();
    }
}
