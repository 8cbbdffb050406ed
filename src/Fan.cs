/*
 * Turns a fan on or off from a ValueProvider: while the value is true it shows the wind and halo
 * and spins the anchor. Length is copied to every Wind's maxLength and to the halo's Z scale at
 * Start and on validate.
 */
using UnityEngine;

public class Fan : MonoBehaviour
{
    public float length = 8f;
    public Vector3 rotationSpeed;
    public Transform anchor;
    public ValueProvider value;
    public Transform halo;
    public GameObject wind;
    public Wind[] winds;

    private void Start()
    {
        OnValidate();
    }

    private void Update()
    {
        wind.SetActive(value.value);
        halo.localScale = new Vector3(1, 1, length);
        halo.gameObject.SetActive(value.value);
        if (value.value) anchor.Rotate(rotationSpeed * Time.deltaTime, Space.Self);
    }

    private void OnValidate()
    {
        foreach (Wind item in winds)
        {
            item.maxLength = length;
        }

        halo.localScale = new Vector3(1, 1, length);
    }
}
