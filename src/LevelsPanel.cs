/*
 * Panel whose Menu action opens the main menu panel.
 */
using UnityEngine;

public class LevelsPanel : BasePanel
{
    [Member]
    public void Menu()
    {
        menu.menuPanel.OpenPanel();
    }
}
