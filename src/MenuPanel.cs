/*
 * Panel whose Levels action opens the level selection panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : BasePanel
{
    [Member]
    public void Levels()
    {
        menu.levelsPanel.OpenPanel();
    }
}
