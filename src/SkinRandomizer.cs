using UnityEngine;

/// <summary>
/// Picks a random index in [0, skins.Length) and builds the Skin to show it.
/// </summary>
public class SkinRandomizer : MonoBehaviour
{
    public Skin skin;

    private void Start()
    {
        Build();
    }

    public void Build()
    {
        skin.skin = Random.Range(0, skin.skins.Length);
        skin.Build();
    }
}
