/*
 * On Start, or from the context menu, finds components whose type name matches targetTypeName on
 * this object and its children. The first match goes in current and every match goes in list.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class DemoScript1 : MonoBehaviour
{

    public bool includeInactive = false;
    public string targetTypeName;
    public Component current;
    public List<Component> list = new List<Component>() { };

    void Start()
    {
        GetComponentList();
    }

    [ContextMenu("GetComponentList")]
    public void GetComponentList() {
        current = gameObject.GetComponentInChildren(targetTypeName, includeInactive);
        list = gameObject.GetComponentsInChildren(targetTypeName, includeInactive);
    }


    // Update is called once per frame
    void Update()
    {

    }
}
