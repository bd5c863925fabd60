/*
 * Drives a rewarded-ad button whose look follows whether the SDK manager reports a rewarded ad as
 * ready. Update polls readiness every frame and calls SetAdState only when it differs from the
 * last applied state. SetAdState then swaps the texts, the sprite and the show objects, and
 * records that state. A click runs the available or the unavailable callbacks, and the unavailable
 * path can also call InfoWindowsCtrl.AddNoADInfo. When the reward ad completes, the finish
 * callbacks run. Other components wire behavior by assigning the Action fields.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Reward watch ad button. 
/// </summary>
public class RewardWatchAdButton : SDKComponent {

    /// <summary>
    /// Last state SetAdState applied; Update compares against it so the UI is not reapplied every
    /// frame.
    /// </summary>
    public bool preAdStateFalg = true;
    public bool showNoVailableAdDialog = true;
    public bool adStateFlag = false;

    public Text adStateAvailableText;
    public Text adStateNoAvailableText;
    public Image adStateImage;
    public Sprite availableSprite;
    public Sprite noAvailableSprite;
    public Action availableAction;
    public Action noAvailableAction;
    public Action finishWatchAdAction;

    public Action<RewardWatchAdButton> availableActionButton;
    public Action<RewardWatchAdButton> noAvailableActionButton;
    public Action<RewardWatchAdButton> finishWatchAdActionButton;

    public bool issetnativesize = true;




    // Use this for initialization
    void Awake() {
        // Runs before Update has polled, so it shows the default adStateFlag of false until the
        // first frame.
        SetAdState();
    }
	
	// Update is called once per frame
	void Update () {
        adStateFlag = SDKManager.Instance().IsRewardAdReady();
        if (preAdStateFalg != adStateFlag)
        {
            SetAdState();
        }
    }

    public GameObject hasAdShow;
    public GameObject noAdShow;

    [ContextMenu("SetAdState")]
    public void SetAdState()
    {
        if (adStateNoAvailableText != null)
            adStateNoAvailableText.gameObject.SetActive(!adStateFlag);
        if (adStateAvailableText != null)
            adStateAvailableText.gameObject.SetActive(adStateFlag);
        if (adStateImage != null)
        {
            adStateImage.sprite = adStateFlag ? availableSprite : noAvailableSprite;
            if (issetnativesize)
            {
                adStateImage.SetNativeSize();
            }
        }

        UnlockTypePanel.ToggleOjectActive(hasAdShow, adStateFlag);
        UnlockTypePanel.ToggleOjectActive(noAdShow, !adStateFlag);

        preAdStateFalg = adStateFlag;
    }

    public void OnClickWatchVideo()
    {
        if (adStateFlag)
        {
            if (availableAction != null)
                availableAction();
            if (availableActionButton != null)
                availableActionButton(this);
        }
        else
        {
            if (noAvailableAction != null)
                noAvailableAction();
            if (noAvailableActionButton != null)
                noAvailableActionButton(this);
            // Reached only on the unavailable path, and only when the dialog is enabled.
            if(showNoVailableAdDialog)
                OnClickNoAvailableVideo();
        }
    }

    public void OnClickNoAvailableVideo()
    {
        InfoWindowsCtrl.AddNoADInfo();
    }

    /// <summary>
    /// OnRewardAdCompleted action.
    /// </summary>
    public override void OnRewardAdCompleted()
    {
        if(finishWatchAdAction != null)
            finishWatchAdAction();

        if (finishWatchAdActionButton != null)
            finishWatchAdActionButton(this);

    }
}
