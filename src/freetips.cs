/*
 * On click, shows the FreeModePanel tween and destroys the assigned FreePanel object.
 */
using UnityEngine;
using milaTor.Widget;

public class freetips : MonoBehaviour
{
    public GameObject FreePanel;


    public void OnClick()
    {
        UITween.ShowTween("FreeModePanel", true);
        Destroy(FreePanel);

    }
}
