/*
 * Moves this object onto the layer named targetlayerName through an extension method, in Awake or
 * in Start depending on initInAwake, or from the context menu.
 */
using UnityEngine;
using ExtensityMethodLibrary;

/// <summary>
/// 设置Object所在的layer
/// </summary>
public class SetGameObjectLayer : MonoBehaviour
{
    public string targetlayerName = "Ground"; //设置到目标layer
    public bool initInAwake = true; //是否在awake中执行

    public void Awake()
    {
        if (initInAwake)
            SetToTargetLayer();
    }

    public void Start()
    {
        if (!initInAwake)
            SetToTargetLayer();
    }

    [ContextMenu("SetToTargetLayer")]
    public void SetToTargetLayer()
    {
        gameObject.SetGameObjectLayer(LayerMask.NameToLayer(targetlayerName), true);
    }
}
