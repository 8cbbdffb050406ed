/*
 * Forwards another ValueProvider's value, optionally negated. A missing source reads as false
 * before inversion, so inverted with no source gives true.
 */
using UnityEngine;

public class BufferValueProvider : ValueProvider
{
    public ValueProvider valueProvider;
    public bool inverted;

    public override bool value => inverted ? !(valueProvider?.value ?? false) : valueProvider?.value ?? false;

    protected override void OnDraw()
    {
        base.OnDraw();

        if (valueProvider != null) Gizmos.DrawLine(valueProvider.transform.position, transform.position);
    }
}
