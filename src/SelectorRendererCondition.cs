using UnityEngine;

/// <summary>
/// Makes the selector search renderers, the results MaterialReplace works on.
/// </summary>
public class SelectorRendererCondition : SelectorCondition
{
    public override void Reset()
    {
        base.Reset();
        // The base class name matches mesh, skinned and other renderers alike.
        targetSelector.targetTypeName = "Renderer";
    }
}
