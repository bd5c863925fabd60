/*
 * Empty widget that only calls DestroyWidget when it is destroyed.
 */
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;

public class FirstPurchaseW : Widget
{
    protected override void Awake()
    {
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        DestroyWidget();
    }
}
