/*
 * Empty widget panel whose only action is calling DestroyWidget when it is destroyed.
 */
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class DailyPanelW : Widget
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
