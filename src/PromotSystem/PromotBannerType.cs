namespace PromotSystem
{
    /// <summary>
    /// Banner sizes; the top banner is the smart (full width) one.
    /// </summary>
    public enum PromotBannerType
    {
        TOP_BANNER,
        BANNER,
    }
}
