using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notice window made from Resources/InfoWindow: the text with Yes and No; Yes sends the named
/// message to the target (for example "GoShop" when cash is short). The no-ad notice has only OK.
/// </summary>
public class InfoWindowsCtrl : MonoBehaviour
{
    public const string noAdInfo = "No video available now.\nPlease try again later.";
    public Text infoText;
    public Text yesText;
    public GameObject noButton;
    public UITween tween;
    GameObject target;
    string method;

    /// <summary>
    /// With useTween the window pops in with its tween, else it shows at once.
    /// </summary>
    public static InfoWindowsCtrl AddInfo(GameObject target, string info, string method, bool useTween = true)
    {
        InfoWindowsCtrl window = Instantiate(Resources.Load<InfoWindowsCtrl>("InfoWindow"));
        window.name = "InfoWindow";
        window.target = target;
        window.method = method;
        window.infoText.text = info;
        if (useTween)
        {
            window.tween.SetShow();
            window.tween.Show();
        }
        return window;
    }

    public static void AddNoADInfo()
    {
        InfoWindowsCtrl window = AddInfo(null, noAdInfo, null);
        window.yesText.text = "OK";
        window.noButton.SetActive(false);
    }

    public void Yes()
    {
        Destroy(gameObject);
        if (target != null && !string.IsNullOrEmpty(method))
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    public void No()
    {
        Destroy(gameObject);
    }
}
