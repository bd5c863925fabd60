/*
 * Base for panels that lay themselves out around the top bar: in Awake, after the base widget
 * wakes, it checks for a TopBarW and picks a layout. With a bar, the root's top edge moves down by
 * topBarTopAdjustValue (80 units by default) and the own close button is hidden. Without one, the
 * offset returns to zero and the close button shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetConflictTopBarW : milaTor.Widget.Widget
{
    public bool hasTopBar = true;
    public RectTransform panelRootAdjustTopAnchor;
    public float topBarTopAdjustValue = -80f;
    public GameObject closeButton;

    public List<GameObject> itemWithTopbar = new List<GameObject>();
    public List<GameObject> itemsWithoutTopbar = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        CheckAdjust();
    }

    [ContextMenu("CheckAdjust")]
    public void CheckAdjust()
    {
        SetState(TopBarW.instance != null);
    }

    public void SetState(bool flag)
    {
        hasTopBar = flag;
        if (panelRootAdjustTopAnchor != null)
        {
            if (hasTopBar)
            {
                panelRootAdjustTopAnchor.offsetMax = new Vector2(0, topBarTopAdjustValue);
            }
            else
                panelRootAdjustTopAnchor.offsetMax = new Vector2(0, 0);
        }
        UnlockTypePanel.ToggleOjectActive(closeButton, !hasTopBar);
        UnlockTypePanel.ToggleOjectActive(itemWithTopbar, hasTopBar);
        UnlockTypePanel.ToggleOjectActive(itemsWithoutTopbar, !hasTopBar);
    }
}
