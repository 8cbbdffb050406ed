using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows remaining container bubbles; normalColor is not read, normal shows white.
/// </summary>
public class LeftBubbles : MonoBehaviour
{
    public TextAdaptor leftBubbles;
    public Color emptyColor;
    public Color normalColor;

    private GameManager game => GameManager.instance;

    private void Update()
    {
        int left = game.level.maxBubbles - game.level.bubbles.Count;

        leftBubbles.text = $"{left}";
        leftBubbles.color = left <= 0 ? emptyColor : Color.white;
    }
}
