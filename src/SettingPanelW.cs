/*
 * Settings widget that, when OnHide is called, hides the SettingButton tween TopBarW shows on
 * opening.
 */
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingPanelW : Widget
{
    protected override void Awake()
    {
    }

    void OnDestroy()
    {
        DestroyWidget();
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
        UITween.HideTween("SettingButton");
    }
}
