/*
 * Runs a game scene as a singleton that owns the panel group, the audio source and the current
 * Level. It toggles pause on Escape and shows the finish panel once. Pause freezes time through
 * timeScale and frees the cursor; Resume and level loads restore timeScale to 1. Static helpers
 * load a level as the Game scene plus the level scene loaded additively.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance { get; private set; }

    public PanelGroup panelGroup;
    public AudioSource audioSource;
    public Level level;

    private bool finished;

    public GamePanel gamePanel => panelGroup.GetPanel<GamePanel>();
    public PausePanel pausePanel => panelGroup.GetPanel<PausePanel>();
    public FinishPanel finishPanel => panelGroup.GetPanel<FinishPanel>();

    private void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        gamePanel.OpenPanel();
        SetCursor(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The toggle keys on timeScale, so any value other than 1, not just 0, counts as
            // paused.
            if (Time.timeScale == 1f)
            {
                Pause();
            }
            else
            {
                Resume();
            }
        }
    }

    public void PlayAudioEffect(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public static void LoadLevel(int levelIndex)
    {
        // Resets timeScale first, because timeScale is global and keeps its value across scene
        // loads.
        SetPause(false);
        SceneManager.LoadScene("Game");
        SceneManager.LoadScene(levelIndex, LoadSceneMode.Additive);
    }

    public static void LoadNextLevel()
    {
        int activeBuildIndex = SceneManager.GetActiveScene().buildIndex;
        // Level.Start makes the level scene active, so this is the level's own index. For example,
        // with 5 scenes in build settings, index 4 maps to -1 and the game returns to the menu.
        int nextBuildIndex = activeBuildIndex + 1 >= SceneManager.sceneCountInBuildSettings ? -1 : (activeBuildIndex + 1);
        if (nextBuildIndex == -1)
        {
            MenuManager.LoadMenu();
            return;
        }

        LoadLevel(nextBuildIndex);
    }

    public static void SetPause(bool pause)
    {
        Time.timeScale = pause ? 0 : 1;
    }

    public static void SetCursor(bool visible)
    {
        Cursor.lockState = visible ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = visible;
    }

    public void Pause()
    {
        if (finished) return;

        SetPause(true);
        SetCursor(true);
        pausePanel.OpenPanel();
    }

    public void Resume()
    {
        SetPause(false);
        SetCursor(false);
        pausePanel.ClosePanel();
    }

    public void Finish()
    {
        if (!finished)
        {
            finished = true;
            SetCursor(true);
            finishPanel.OpenPanel();
        }
    }
}
