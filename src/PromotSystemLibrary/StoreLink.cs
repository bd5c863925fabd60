namespace PromotSystemLibrary
{
    /// <summary>
    /// Store addresses of the promotion.
    /// </summary>
    public static class StoreLink
    {
        public static string Search(string query)
        {
            return "market://search?q=" + System.Uri.EscapeDataString(query);
        }
    }
}
