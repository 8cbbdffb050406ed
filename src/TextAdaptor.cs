/*
 * Abstract text and color surface. onChanged starts as an empty action, so it can be invoked
 * without a null check.
 */
using UnityEngine;

public abstract class TextAdaptor : MonoBehaviour
{
    public abstract string text { get; set; }
    public UnityEngine.Events.UnityAction onChanged = () => {};
    public abstract Color color { get; set; }
    public abstract void SetText(string text);
    public abstract void SetTextWithoutNotify(string text);
}
