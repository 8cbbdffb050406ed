/*
 * Checks that SkinLoader and SkinRandomizer choose which object of a Skin is shown. The assembly
 * attribute turns off parallel runs, since the test classes share one static engine that their
 * constructors reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SkinTests
{
    public SkinTests() => Engine.Reset();

    static Skin MakeSkin(string type, int count)
    {
        var skin = new GameObject(type).AddComponent<Skin>();
        skin.type = type;
        skin.skins = Enumerable.Range(0, count).Select(i => new GameObject($"{type} {i}")).ToArray();
        return skin;
    }

    static bool[] Shown(Skin skin) => skin.skins.Select(e => e.activeSelf).ToArray();

    [Fact]
    public void LoaderSetsEverySkinOfItsTypeInactiveToo()
    {
        var shown = MakeSkin("hat", 3);
        var hidden = MakeSkin("hat", 2);
        hidden.gameObject.SetActive(false);
        var other = MakeSkin("coat", 3);
        var loader = new GameObject("Loader").AddComponent<SkinLoader>();
        loader.type = "hat";
        // A skin of 4 shows index 1 of the three-skin hat and index 0 of the two-skin hat, even
        // though the latter is inactive. The coat is untouched, keeping skin 0 with all three
        // objects active.
        loader.skin = 4;

        Engine.Frame();

        Assert.Equal(new[] { false, true, false }, Shown(shown));
        Assert.Equal(new[] { true, false }, Shown(hidden));
        Assert.Equal(0, other.skin);
        Assert.Equal(new[] { true, true, true }, Shown(other));
    }

    [Fact]
    public void RandomizerShowsTheSkinItPicks()
    {
        var skin = MakeSkin("hat", 4);
        new GameObject("Randomizer").AddComponent<SkinRandomizer>().skin = skin;
        Engine.Frame();
        Assert.Equal(Enumerable.Range(0, 4).Select(i => i == skin.skin), Shown(skin));
    }
}
