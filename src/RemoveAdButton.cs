/*
 * Pointer-up handler for the remove-ads button. While the interstitial flag is on, it pushes the
 * shop panel. In the ingame scene it also plays the shop tween; in other scenes it posts
 * SetAllUnchoosed. An analytics event is logged on every press, and the button starts greyed when
 * the flag is off.
 */
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using UnityEngine.EventSystems;

public class RemoveAdButton : MonoBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        if (SDKManager.Instance().isAdmobInterstitialOpen)
        {
            if (Application.loadedLevelName.Contains("ingame"))
            {
                WidgetManager.Instance.Push(WidgetName.ShopPanle, true, true);
                UITween.ShowTween("Shopmove");
            }
            else
            {
                WidgetManager.Instance.Push(WidgetName.ShopPanle, true, true);
                NotificationCenter.DefaultCenter.PostNotification(this, "SetAllUnchoosed");
            }

        }
        GoogleAnalyticsV4.instance.LogEvent(">>Scene:" + Application.loadedLevelName + ">>RemoveAds", Application.loadedLevelName, " Count:", 0);

    }

    void Start()
    {
        if (!SDKManager.Instance().isAdmobInterstitialOpen)
        {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
    }
}
