/*
 * Overrides nothing, so culling through it leaves results unchanged.
 */
using UnityEngine;

public class SelectorEditorFlagCondition : SelectorCondition {

}
