/*
 * Base for conditions that cull a same-object GameObjectSelector's results; CullResultWithResearch
 * re-searches, then calls CullResult, which is empty here.
 */
using UnityEngine;
[RequireComponent(typeof(GameObjectSelector))]
public class SelectorCondition : MonoBehaviour {

    public GameObjectSelector targetSelector;

    public virtual void Reset()
    {
        targetSelector = gameObject.GetComponent<GameObjectSelector>();
    }

    [ContextMenu("Cull Result With Research")]
    public virtual void  CullResultWithResearch() {
        targetSelector.SearchType();
        CullResult();
    }

    public virtual void CullResult()
    {

    }
}
