/*
 * Switches a set of UI objects between an available and an unavailable look, based on whether any
 * listed conflict widget is open. Every frame CheckState recomputes availability and re-applies
 * only when it differs from preStateFlag, so the objects change only on transitions. Applying
 * toggles two object lists in opposite directions and sets a shared scale and anchored position on
 * two transform lists.
 */
using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine;

public class WidgetConflictDetect : MonoBehaviour
{
    public bool stateFlag;
    /// <summary>
    /// Starts true; Start applies the state without updating it, so an unavailable start is applied
    /// again on the first Update, which then records it.
    /// </summary>
    public bool preStateFlag = true;

    public List<GameObject> setActiveItems = new List<GameObject>();
    public List<GameObject> setInverseActiveItems = new List<GameObject>();

    public List<RectTransform> scaleItems = new List<RectTransform>();
    public Vector3 availableStateScale = Vector3.one;
    public Vector3 unAvailableStateScale = Vector3.one;

    public List<RectTransform> positionItems = new List<RectTransform>();
    public Vector3 availableStatePosition;
    public Vector3 unAvailableStatePosition;


    /// <summary>
    /// When true a conflict widget counts only while it is on top of the stack; when false, any
    /// widget GetWidget finds counts too.
    /// </summary>
    public bool requireTopWidget = true;
    public List<WidgetName> conflictWidgets = new List<WidgetName>();

    void Start()
    {
        SetState(CheckAvailable());
    }

    void Update()
    {
        CheckState();
    }

    [ContextMenu("CheckState")]
    public void CheckState()
    {
        stateFlag = CheckAvailable();

        if (preStateFlag != stateFlag)
        {
            SetState();
        }
    }

    [ContextMenu("SetState")]
    public void SetState()
    {
        bool state = stateFlag;
        preStateFlag = state;
        SetState(state);
    }

    public void SetState(bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(setActiveItems, flag);
        UnlockTypePanel.ToggleOjectActive(setInverseActiveItems, !flag);
        SetScale(!flag ? unAvailableStateScale : availableStateScale);
        SetPosition(!flag ? unAvailableStatePosition : availableStatePosition);
    }

    public void SetScale(Vector3 scale)
    {
        for (int i = 0; i < scaleItems.Count; i++)
        {
            scaleItems[i].localScale = scale;
        }
    }

    public void SetPosition(Vector3 anchoredPosition3D)
    {
        for (int i = 0; i < positionItems.Count; i++)
        {
            positionItems[i].anchoredPosition3D = anchoredPosition3D;
        }
    }

    public bool CheckAvailable()
    {

        // An empty list means always available; the first conflicting id ends the loop.
        for (int i = 0; i < conflictWidgets.Count; i++)
        {
            if (!CheckAvailable(conflictWidgets[i]))
                return false;
        }
        return true;
    }

    public bool CheckAvailable(WidgetName id)
    {
        if (wSingleton<WidgetManager>.Instance.CheckTopWidget(id) ||
            (!requireTopWidget && wSingleton<WidgetManager>.Instance.GetWidget(id) != null))
        {
            return false;
        }
        // Level select and special offers also count while their own panels report being shown.
        if (id == WidgetName.LevelSelectPanel && LevelAndScenePanelControl.instance != null &&
            LevelAndScenePanelControl.instance.isShow)
        {
            return false;
        }
        if (id == WidgetName.SpecialOffserScroll && SpecialOffserScroll.Instance != null &&
            SpecialOffserScroll.Instance.inShowingItems)
        {
            return false;
        }
        return true;
    }


}
