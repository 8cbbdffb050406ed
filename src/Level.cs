/*
 * Registers itself as GameManager's level at Start and makes its own scene active, so build-index
 * lookups and new objects use the level scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    public PlayerController player;
    public int maxBubbles = 3;
    public List<BubbleContainer> bubbles = new List<BubbleContainer>();

    public GameManager game => GameManager.instance;

    private void Start()
    {
        game.level = this;
        SceneManager.SetActiveScene(gameObject.scene);
    }
}
