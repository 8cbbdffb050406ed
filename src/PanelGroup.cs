using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one of its child panels open: opening one closes the open one and remembers it, and
/// closing the open one reopens the panel it replaced.
/// </summary>
public class PanelGroup : MonoBehaviour
{
    private Panel current;
    private readonly Dictionary<Panel, Panel> replaced = new Dictionary<Panel, Panel>();

    public T GetPanel<T>() where T : Panel => GetComponentInChildren<T>(true);

    public void Open(Panel panel)
    {
        if (current != panel)
        {
            replaced[panel] = current;
            if (current != null) current.Hide();
            current = panel;
        }
        panel.Show();
    }

    public void Close(Panel panel)
    {
        panel.Hide();
        if (current == panel)
        {
            current = replaced.TryGetValue(panel, out var previous) ? previous : null;
            if (current != null) current.Show();
        }
    }
}
