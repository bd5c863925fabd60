/*
 * Shop widget that hides the coin or gold adder tween, chosen by isCoin, while it is shown and
 * shows it again when hidden. The listeners attach in Awake after base.Awake, which first lays the
 * panel out for the top bar.
 */
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.Events;

public class ShopW : WidgetConflictTopBarW
{
    public bool isCoin = true;

    protected override void Awake()
    {
        base.Awake();
        OnShow.AddListener(OnShopShow);
        OnHide.AddListener(OnShopHide);
    }

    public void Start()
    {
    }

    public void OnDestroy()
    {
        DestroyWidget();
    }

    /// <summary>
    /// Pops the gold shop panel by name, whichever shop this instance is.
    /// </summary>
    public void ONHide()
    {
        wSingleton<WidgetManager>.Instance.Pop(WidgetName.GoldShopPanel);
    }

    /// <summary>
    /// Called when shop show
    /// </summary>
    public void OnShopShow()
    {
        if(isCoin)
        UITween.HideTween("CoinAdder");
        else
          UITween.HideTween("GoldAdder");
    }

    /// <summary>
    /// Called when shop hide
    /// </summary>
    public void OnShopHide()
    {
        if(isCoin)
        UITween.ShowTween("CoinAdder");
        else
            UITween.ShowTween("GoldAdder");
    }
}
