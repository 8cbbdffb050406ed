using UnityEngine;

/// <summary>
/// OR of its inputs, or AND when all is set, negated by inverted. Empty list: OR gives inverted,
/// AND gives !inverted.
/// </summary>
public class LogicValueProvider : ValueProvider
{
    public bool all;
    public bool inverted;
    public SingleValueProvider[] values = new SingleValueProvider[0];

    public override bool value
    {
        get
        {
            foreach (var item in values)
            {
                if (!all)
                {
                    // Short-circuits on the first true in OR mode.
                    if (item.value) return !inverted;
                }
                else
                {
                    // Short-circuits on the first false in AND mode.
                    if (!item.value) return inverted;
                }
            }
            // Reached only when no input short-circuited.
            return all ? !inverted : inverted;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        OnDraw();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        OnDraw();
    }

    protected override void OnDraw()
    {
        base.OnDraw();
        foreach (var item in values)
        {
            Gizmos.DrawLine(item.transform.position, transform.position);
        }
    }
}
