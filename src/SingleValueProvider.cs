/*
 * Reads a SolidButton's pressed state, optionally negated. A missing button counts as unpressed,
 * so inverted then yields true.
 */
using UnityEngine;

public class SingleValueProvider : ValueProvider
{
    public SolidButton button;
    public bool inverted;

    public override bool value => inverted ? !(button?.value ?? false) : button?.value ?? false;

    protected override void OnDraw()
    {
        base.OnDraw();

        if (button != null) Gizmos.DrawLine(button.transform.position, transform.position);
    }
}
