/*
 * Loads the level at its build index when Open is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour
{
    public int index;

    public void Open()
    {
        GameManager.LoadLevel(index);
    }
}
