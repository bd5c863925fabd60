/*
 * Shows a modal message dialog in one of two layouts: a tip with a single OK button, or a choice
 * with yes/no buttons that carries separate callbacks for a watched ad, no ad, and a refusal.
 * ShowInfo waits 0.1 s before it fills the texts, opens the panel and picks the layout. Opening
 * freezes time keyed by this object, and Close unfreezes it. Each button handler runs its stored
 * callback once, clears it, then closes. The no-ad look is chosen by searching the message for a
 * fixed phrase.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class DialogPanel_FlyReward : MonoBehaviour
{
    public Text info;
    public Text title;
    public GameObject ok;
    public GameObject yes;
    public GameObject no;
    public GameObject closeButton;

    public Image noADImage;
    public Sprite noADSprite;
    public Sprite nomalSprite;

    public List<GameObject> normalFlags = new List<GameObject>();
    public List<GameObject> noAdFlags = new List<GameObject>();

    public Action OKFunction;
    public Action WatchAdSucceedFunction;
    public Action NoAdFunction;
    public Action NoFunction;

    public void OnOK()
    {
        if (OKFunction != null)
        {
            OKFunction();
            // Cleared after it runs so a repeated press cannot fire the same callback twice.
            OKFunction = null;
        }
        Close();
    }

    public void OnWatchAdSucceed()
    {
        if (WatchAdSucceedFunction != null)
        {
            WatchAdSucceedFunction();
            WatchAdSucceedFunction = null;
        }
        Close();
    }

    public void OnNoAD()
    {
        if (NoAdFunction != null)
        {
            NoAdFunction();
            NoAdFunction = null;
        }
        Close();
    }

    public void OnNo()
    {
        if (NoFunction != null)
        {
            NoFunction();
            NoFunction = null;
        }
        Close();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        UITween.SetTweenHide("DialogPanel");
        UITween.ShowTween("DialogPanel", true);
        // Freezing is keyed by this GameObject, and Close passes the same object to release it.
        TimeManager.FreezeTime(gameObject);
    }

    public void Close()
    {
        TimeManager.UnFreezeTime(gameObject);
        gameObject.SetActive(false);
    }

    public void ShowInfo(string _info, Action _OKFunction = null,
        bool isTip = true,
        Action _WatchAdSucceedFunction = null,
        Action _NoAdFunction = null,
        Action _NoFunction = null,
        string _title = "")
    {
        // The final true makes the 0.1 s delay ignore time scale, so the dialog still appears
        // while time is already frozen.
        DOVirtual.DelayedCall(0.1f, () =>
            {
                Debug.Log(_info);
                info.text = _info;
                if (title!=null)
                {
                    title.text = _title;
                }
                Open();
                // Only the callbacks for the chosen layout are stored; the callbacks for the other
                // layout keep whatever was set earlier.
                if (isTip == true)
                {
                    OKFunction = _OKFunction;
                    ok.SetActive(true);
                    yes.SetActive(false);
                    no.SetActive(false);
                }
                else
                {
                    WatchAdSucceedFunction = _WatchAdSucceedFunction;
                    NoAdFunction = _NoAdFunction;
                    NoFunction = _NoFunction;
                    ok.SetActive(false);
                    yes.SetActive(true);
                    no.SetActive(true);
                }
                // For example, "No Ad Available!\n PLEASE CHECK..." matches this phrase, so the
                // message text that was just set is hidden again by SetNoAdTip.
                if (_info.Contains("No Ad Available"))
                {
                    SetNoAdTip();
                }
                else
                {
                    SetHaveAdTip();
                    // A plain tip hides the close button right after SetHaveAdTip showed it, which
                    // leaves OK as the only way out; the yes/no layout keeps the close button.
                    if (isTip)
                    {
                        closeButton.SetActive(false);
                    }
                }
            }
        , true);
    }

    /// <summary>
    /// Switches to the no-ad look: the message and close button are hidden, the no-ad flags are
    /// shown, and the image is resized to fit its new sprite.
    /// </summary>
    [ContextMenu("SetNoAdTip")]
    public void SetNoAdTip()
    {
        info.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
        UnlockTypePanel.ToggleOjectActive(normalFlags, false);
        UnlockTypePanel.ToggleOjectActive(noAdFlags, true);
        if (noADImage != null)
        {
            noADImage.sprite = noADSprite;
            noADImage.SetNativeSize();
        }
    }
    /// <summary>
    /// Reverses SetNoAdTip and puts back the normal sprite and flags.
    /// </summary>
    [ContextMenu("SetHaveAdTip")]
    public void SetHaveAdTip()
    {
        info.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        UnlockTypePanel.ToggleOjectActive(normalFlags, true);
        UnlockTypePanel.ToggleOjectActive(noAdFlags, false);
        if (noADImage != null)
        {
            noADImage.sprite = nomalSprite;
            noADImage.SetNativeSize();
        }
    }
}
