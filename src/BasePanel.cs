/*
 * Gives every panel subclass shortcuts to the menu and game manager singletons.
 */
using UnityEngine;

public class BasePanel : Panel
{
    public MenuManager menu => MenuManager.instance;
    public GameManager game => GameManager.instance;
}
