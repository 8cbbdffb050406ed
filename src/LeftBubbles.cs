using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows remaining container bubbles in normalColor, or emptyColor when none are left.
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
        leftBubbles.color = left <= 0 ? emptyColor : normalColor;
    }
}
