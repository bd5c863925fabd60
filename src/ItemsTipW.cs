/*
 * Shows a reward tip and runs a fixed timeline on DOTween delays. itemAnimDelay after Start it
 * plays uiAnimation; infoShowDuration later it plays the reward item animations, hides the
 * particles and the named tween; itemAnimDuration after that it closes. With the defaults that is
 * 0.5 + 4 + 2 = 6.5 seconds from Start to CloseTip. Subclasses hook in by overriding Start,
 * PlayItemAnim or PlayItemAnimFinish.
 */
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class ItemsTipW : Widget
{

    public Image[] icons;
    public UiAnimation uiAnimation;

    public GetRewardAnim[] anims;
    public GameObject[] particl;

    public float infoShowDuration = 4f;
    public float itemAnimDelay = 0.5f;
    public float itemAnimDuration = 2f;
    public string hideItemTweenName = "Congratulation";

    protected override void Awake()
    {
    }

    protected virtual void Start()
    {
        // Timed with DOVirtual rather than a coroutine, so the calls keep running after this
        // object is disabled; they carry this tip as their id and are killed when it is destroyed.
        DOVirtual.DelayedCall(itemAnimDelay, PlayAnim).SetId(this);
    }

    void OnDestroy()
    {
        DOTween.Kill(this);
        DestroyWidget();
    }

    public void SetIcons(params Sprite[] targetIcons)
    {
        // Fills icons in order; targetIcons must not be longer than icons, and any extra icons
        // keep their current sprites.
        for (int i = 0; i < targetIcons.Length; i++)
        {
            icons[i].sprite = targetIcons[i];
            icons[i].SetNativeSize();
        }
    }

    [ContextMenu("PlayAnim")]
    public void PlayAnim()
    {
        if (uiAnimation != null)
            uiAnimation.StartPlay();
        DOVirtual.DelayedCall(infoShowDuration, () => { PlayItemAnim(); }).SetId(this);
    }

    protected virtual void PlayItemAnim()
    {
        // Null entries are logged and skipped, so one empty slot does not stop the others from
        // playing.
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {
                anims[i].PlayAnim();
                anims[i].gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError(gameObject.name + " hase Null Amis At " + i, gameObject);
            }
        }
        for (int i = 0; i < particl.Length; i++)
        {
            if (particl[i] != null)
            {
                particl[i].SetActive(false);
            }
            else
            {
                Debug.LogError(gameObject.name + " hase Null particl At " + i, gameObject);
            }
        }
        // An empty hideItemTweenName skips hiding any tween.
        if (!string.IsNullOrEmpty(hideItemTweenName))
            UITween.HideTween(hideItemTweenName);
        DOVirtual.DelayedCall(itemAnimDuration, () => { PlayItemAnimFinish(); }).SetId(this);
    }

    /// <summary>
    /// FirstPurchaseTipW grants its reward here before calling this base, which closes the tip.
    /// </summary>
    protected virtual void PlayItemAnimFinish()
    {
        CloseTip();
    }

    public void CloseTip()
    {
        // Pops this tip only, so a tip already closed leaves other widgets alone.
        wSingleton<WidgetManager>.Instance.Pop(Id);
    }
}
