using UnityEngine;

/// <summary>
/// Picks a random index in [0, skins.Length); Build on the Skin is not called here.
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
    }
}
