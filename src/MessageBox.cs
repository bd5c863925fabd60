using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The one message box, made from Resources/MessageBox: a title and two answer buttons. An answer
/// closes the box and then runs its action, so the action may open the box again.
/// </summary>
public class MessageBox : MonoBehaviour
{
    public Text titleText, okText, noText;
    static MessageBox instance;
    UnityAction okAction, noAction, closeAction;

    public static MessageBox Instance()
    {
        if (instance == null)
            instance = Instantiate(Resources.Load<MessageBox>("MessageBox"));
        return instance;
    }

    public static void ShowYesNoDialog(string title, string okButtonText, UnityAction ok,
        string noButtonText, UnityAction no)
    {
        Instance().Show(title, okButtonText, ok, noButtonText, no, null);
    }

    /// <summary>
    /// The rate prompt's second step: Rate opens the store page, Later does not; either way its
    /// close ends the rate prompt.
    /// </summary>
    public static void ShowRatepanel(string appName)
    {
        Instance().Show("Would you rate " + appName + " in the store?", "Rate",
            () => SDKManager.Instance().ShowGameRatePage(), "Later", null, () =>
            {
                if (RatemeLevelHandler.UnSafeInstance != null)
                    RatemeLevelHandler.UnSafeInstance.OnRatemeDialogClose();
            });
    }

    void Show(string title, string ok, UnityAction onOk, string no, UnityAction onNo, UnityAction onClose)
    {
        titleText.text = title;
        okText.text = ok;
        noText.text = no;
        okAction = onOk;
        noAction = onNo;
        closeAction = onClose;
        gameObject.SetActive(true);
    }

    public void CloseMessageBox()
    {
        UnityAction close = closeAction;
        closeAction = null;
        gameObject.SetActive(false);
        if (close != null)
            close();
    }

    public void OnOk()
    {
        Answer(okAction);
    }

    public void OnNo()
    {
        Answer(noAction);
    }

    void Answer(UnityAction action)
    {
        CloseMessageBox();
        if (action != null)
            action();
    }
}
