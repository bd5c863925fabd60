namespace milaTor.Widget
{
    /// <summary>
    /// The panels of the widget stack; each is made from the prefab Resources/Widget/NAME.
    /// </summary>
    public enum WidgetName
    {
        ShopPanle,
        GoldShopPanel,
        DailyPanel,
        SpinPrizeWheelPanel,
        SettingPanel,
        PhotoPanel,
        FirstPurchasePanel,
        FirstPurchaseTipPanel,
        OutletsPanel,
        OutletsTipPanel,
        ModesSelectPanel,
        LevelSelectPanel,
        SpecialOffserScroll,
    }
}
