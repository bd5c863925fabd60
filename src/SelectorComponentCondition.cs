/*
 * Keeps only the selector results whose transform has the named component, or only those without
 * it when expectComponent is false.
 */
using UnityEngine;
using ExtensityMethodLibrary;

public class SelectorComponentCondition : SelectorCondition
{
    public bool expectComponent = false;
    //when expectComponent is true , this is for the expect object ,when expectComponent is false , this is for the except object
    public string targetComponentName = "Collider";

    public override void Reset()
    {
        base.Reset();
        // base.Reset must run first so that targetSelector is assigned before it is written to.
        targetSelector.targetTypeName = "Transform";
    }

    [ContextMenu("Cull Result")]
    public override void CullResult()
    {
        if (targetSelector == null)
        {
            return;
        }

        ExtensityMethod.ClearNullItem(ref targetSelector.results);
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Transform target = targetSelector.results[i].transform;
            if (CheckComponentWithRequire(target, targetComponentName, expectComponent))
            {
                continue;
            }
            else
            {
                targetSelector.results.RemoveAt(i);
                // Steps back so the element shifted into slot i by RemoveAt is checked next.
                i--;
            }
        }
    }
    public bool CheckComponentWithRequire(Transform target, string componentName, bool requireFlag)
    {
        // True means keep: the component is present and required, or absent and not required.
        return (requireFlag && target.GetComponent(componentName) != null || !requireFlag && target.GetComponent(componentName) == null);
    }
}
