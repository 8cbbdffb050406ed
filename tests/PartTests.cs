/*
 * Checks level parts one at a time: value providers that combine plate signals, a platform that
 * slides between two points and carries bodies, a list loader that pools rows, and helpers for the
 * input field and dropdown. The constructor resets the engine before each test, since xUnit
 * creates the class anew per test, so objects from one test do not carry over. Each test builds
 * its objects directly and runs frames itself.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Signals, platforms, lists and input helpers set up as a scene would hold them.
/// </summary>
public class PartTests
{
    public PartTests() => Engine.Reset();

    [Fact]
    public void LogicAndBufferProvidersGiveTheGateValue()
    {
        var logic = new GameObject("Logic").AddComponent<LogicValueProvider>();
        // Sets the gate mode, gives the gate one SingleValueProvider per input, each reading a new
        // SolidButton set to that input, then reads the result.
        bool Gate(bool all, bool inverted, params bool[] inputs)
        {
            (logic.all, logic.inverted) = (all, inverted);
            logic.values = inputs.Select(e => new GameObject("Input").AddComponent<SingleValueProvider>()).ToArray();
            for (int i = 0; i < inputs.Length; i++)
            {
                logic.values[i].button = new GameObject("Plate").AddComponent<SolidButton>();
                logic.values[i].button.value = inputs[i];
            }
            return logic.value;
        }
        // With all false the gate acts as OR, and as NOR when inverted: (false, true) gives true
        // and (false, false) gives false, both flipped when inverted.
        Assert.Equal(new[] { true, false, false, true }, new[] { Gate(false, false, false, true), Gate(false, false, false, false), Gate(false, true, false, true), Gate(false, true, false, false) });
        // With all true it acts as AND, and as NAND when inverted: (true, true) gives true and
        // (true, false) false; inverted, (false, false) gives true and (true, true) false.
        Assert.Equal(new[] { false, true, true, false }, new[] { Gate(true, false, true, false), Gate(true, false, true, true), Gate(true, true, false, false), Gate(true, true, true, true) });

        var buffer = new GameObject("Buffer").AddComponent<BufferValueProvider>();
        buffer.inverted = true;
        // Without a provider, the inverted buffer reads true. Fed by logic, last left as NAND of
        // (true, true), which is false, it reads true again.
        Assert.True(buffer.value);
        buffer.valueProvider = logic;
        Assert.True(buffer.value);
    }

    [Fact]
    public void MovingPlatformSlidesWhileTrueAndCarriesALooseBody()
    {
        // An inverted buffer with no provider keeps the platform's signal true.
        var on = new GameObject("On").AddComponent<BufferValueProvider>();
        on.inverted = true;
        var moving = new GameObject("Platform").AddComponent<MovingPlatform>();
        (moving.anchor, moving.a, moving.b, moving.value) = (moving.transform, new GameObject("A").transform, new GameObject("B").transform, on);
        moving.b.position = new Vector3(5, 0, 0);
        var platform = moving.gameObject.AddComponent<Platform>();
        platform.area = moving.gameObject.AddComponent<BoxCollider>();
        (platform.area.size, platform.area.isTrigger) = (new Vector3(2, 2, 2), true);
        var body = new GameObject("Box", typeof(BoxCollider)).AddComponent<Rigidbody>();
        (body.useGravity, body.position) = (false, new Vector3(0, 0.5f, -0.6f));
        var twoColliders = new GameObject("Crate", typeof(BoxCollider), typeof(SphereCollider)).AddComponent<Rigidbody>();
        (twoColliders.useGravity, twoColliders.position) = (false, new Vector3(0, 0.5f, 0.6f));

        // Moving from A at the origin toward B at x 5, the platform is at x 2 after 60 frames.
        // Both bodies in its trigger area move the same 2, including the one with two colliders.
        Engine.Frames(60);
        Assert.Equal(2f, moving.transform.position.x, 1);
        Assert.Equal(2f, body.position.x, 1);
        Assert.Equal(2f, twoColliders.position.x, 1);
        // Once the signal is false, the platform heads back toward A and is at x 1 after 30
        // frames, the same rate as on the way out.
        on.inverted = false;
        Engine.Frames(30);
        Assert.Equal(1f, moving.transform.position.x, 1);
    }

    class Row : ListItem<string> { }

    [Fact]
    public void ListLoaderShowsARowPerItemReusesEqualRowsPoolsTheRestAndClears()
    {
        var go = new GameObject("List");
        go.SetActive(false);
        var loader = go.AddComponent<ListLoader>();
        (loader.container, loader.prefab) = (new GameObject("Rows").transform, new GameObject("Row").AddComponent<Row>());
        go.SetActive(true);
        // Reads the data of the container's active rows in sibling order, so hidden pooled rows
        // are left out.
        string[] Shown() => loader.container.Cast<Transform>().Where(e => e.gameObject.activeSelf).Select(e => e.GetComponent<Row>().data).ToArray();

        loader.UpdateItems(new[] { "a", "b", "c" });
        Assert.Equal(new[] { "a", "b", "c" }, Shown());
        var rows = loader.currentItems.ToList();
        // Keeping c and a leaves currentItems holding the earlier first and third rows. Adding d
        // reuses the second row as the last, so the container still has three children and b's row
        // was pooled rather than removed.
        loader.UpdateItems(new[] { "c", "a" });
        Assert.Equal(new[] { "c", "a" }, Shown());
        Assert.Equal(new[] { rows[0], rows[2] }, loader.currentItems);
        loader.UpdateItems(new[] { "c", "a", "d" });
        Assert.Equal(new[] { "c", "a", "d" }, Shown());
        Assert.Same(rows[1], loader.currentItems.Last());
        Assert.Equal(3, loader.container.childCount);

        loader.Clear();
        // The child count is checked one frame after Clear, by which time the rows are gone.
        Engine.Frame();
        Assert.Equal(0, loader.container.childCount);
    }

    [Fact]
    public void InputFieldHelperFiresOnStartEditOncePerEditAndMirrorsTheText()
    {
        var helper = new GameObject("Name").AddComponent<InputFieldHelper>();
        int starts = 0;
        helper.onStartEdit = new Button.ButtonClickedEvent();
        helper.onStartEdit.AddListener(() => starts++);
        // Two changes within one edit fire onStartEdit once. After EndEdit, the next change starts
        // a new edit and fires it again, and the helper's text follows the field throughout.
        helper.inputField.text = "a";
        helper.inputField.text = "ab";
        Assert.Equal((1, "ab"), (starts, helper.text));
        helper.inputField.EndEdit();
        helper.inputField.text = "abc";
        Assert.Equal((2, "abc"), (starts, helper.text));
    }

    [Fact]
    public void DropdownHelperShowsTheTextsAndKeepsTheSelectionQuietly()
    {
        var dropdown = new GameObject("Pick").AddComponent<TMP_Dropdown>();
        var helper = dropdown.gameObject.AddComponent<DropdownHelper>();
        helper.Setup(new[] { 1, 2, 3 });
        // The listener is added after value is set to 2, so it counts only what the second Setup
        // does. That Setup replaces the options with the four strings while the selection stays at
        // 2 and no change event fires.
        helper.value = 2;
        int changes = 0;
        dropdown.onValueChanged.AddListener(e => changes++);
        helper.Setup(new[] { "x", "y", "z", "w" });
        Assert.Equal(new[] { "x", "y", "z", "w" }, dropdown.options.Select(e => e.text));
        Assert.Equal((2, 0), (helper.value, changes));
    }
}
