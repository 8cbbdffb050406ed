/*
 * Panel whose Continue action loads the next scene by build index, or the menu after the last one.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishPanel : BasePanel
{
    [Member]
    public void Continue()
    {
        GameManager.LoadNextLevel();
    }
}
