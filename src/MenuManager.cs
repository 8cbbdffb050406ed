/*
 * Menu-scene singleton that opens the main menu panel at Start and exposes its panels. LoadMenu
 * unpauses first because timeScale carries over from a paused game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance { get; private set; }

    public PanelGroup panelGroup;

    public MenuPanel menuPanel => panelGroup.GetPanel<MenuPanel>();
    public LevelsPanel levelsPanel => panelGroup.GetPanel<LevelsPanel>();

    private void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        menuPanel.OpenPanel();
    }

    public static void LoadMenu()
    {
        GameManager.SetPause(false);
        SceneManager.LoadScene("Menu");
    }
}
