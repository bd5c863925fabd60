using PromotSystem;
using PromotSystemLibrary;
using UnityEngine;

/// <summary>
/// Opens the publisher's other games in the store.
/// </summary>
public class MoreGameButton : MonoBehaviour
{
    /// <summary>
    /// publisherPage opens the publisher's page, else a store search for its name; from names the
    /// screen that asked, for analytics.
    /// </summary>
    public static void OpenMoreGames(bool publisherPage, string from)
    {
        string publisher = PromotSystemManagers.Instance().publisherName;
        GoogleAnalyticsV4.instance.LogEvent("More Games", from, publisher, 0);
        Application.OpenURL(StoreLink.Search(publisherPage ? "pub:" + publisher : publisher));
    }
}
