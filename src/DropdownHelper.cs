/*
 * Wraps the TMP_Dropdown on the same object, fetched once and cached. It exposes the dropdown's
 * value and rebuilds its options from any enumerable using ToString, keeping the selected index
 * without firing change events.
 */
using TMPro;
using UnityEngine;

public class DropdownHelper : MonoBehaviour
{
    private TMP_Dropdown _dropdown;
    public TMP_Dropdown dropdown => _dropdown ?? (_dropdown = GetComponent<TMP_Dropdown>());

    public int value
    {
        get => dropdown.value;
        set => dropdown.value = value;
    }

    public void SetValueWithoutNotify(int value)
    {
        dropdown.SetValueWithoutNotify(value);
    }

    public void Setup(System.Collections.IEnumerable texts)
    {
        var value = dropdown.value;
        // Setting the selection to 0 before clearing keeps the index valid while the list is
        // empty. The old index is restored silently afterwards.
        dropdown.SetValueWithoutNotify(0);
        dropdown.ClearOptions();
        var list = new System.Collections.Generic.List<TMP_Dropdown.OptionData>();
        foreach (var item in texts)
        {
            list.Add(new TMP_Dropdown.OptionData(item.ToString()));
        }
        dropdown.AddOptions(list);
        dropdown.SetValueWithoutNotify(value);
    }
}
