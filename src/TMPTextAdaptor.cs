using TMPro;
using UnityEngine;

/// <summary>
/// TextAdaptor over the TMP_Text label on the same object.
/// </summary>
public class TMPTextAdaptor : TextAdaptor
{
    private TMP_Text _label;
    public TMP_Text label => _label ?? (_label = GetComponent<TMP_Text>());

    public override string text { get => label.text; set => SetText(value); }
    public override Color color { get => label.color; set => label.color = value; }

    public override void SetText(string text)
    {
        label.text = text;
        onChanged();
    }

    public override void SetTextWithoutNotify(string text)
    {
        label.text = text;
    }
}
