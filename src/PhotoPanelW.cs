/*
 * Empty widget with no-op shop hooks; destroying it calls DestroyWidget.
 */
using milaTor.Widget;
using UnityEngine;

public class PhotoPanelW : Widget
{
    public void Start()
    {
    }

    public void OnDestroy()
    {
        DestroyWidget();
    }

    public void OnShopShow()
    {
    }

    public void OnShopHide()
    {
    }
}
