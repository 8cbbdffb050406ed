/*
 * Shows the skin object at index skin modulo the count and hides the rest; for example, skin 5
 * with 3 objects shows index 2.
 */
using UnityEngine;

public class Skin : MonoBehaviour
{
    public string type;
    public int skin;
    public GameObject[] skins = new GameObject[0];

    public void Build()
    {
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].SetActive(i == skin % skins.Length);
        }
    }

    private void OnValidate()
    {
        Build();
    }
}
