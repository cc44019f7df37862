/*
 * On 3:2-class screens, swaps in a nonzero clipRange32 as the panel clip range before the base
 * placement runs.
 */
using UnityEngine;

public class AdjustClippedViewForAspectRatio : AdjustForAspectRatio
{
    [SerializeField]
    public UIPanel panel;
    [SerializeField]
    public Vector4 clipRange32 = Vector4.zero;

    protected override void Apply()
    {
        if (is32 && clipRange32 != Vector4.zero)
        {
            panel.clipRange = clipRange32;
        }
        base.Apply();
    }
}
