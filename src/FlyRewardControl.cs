/*
 * Runs a timed flying gift. When the Update countdown reaches zero, the gift is shown, sent along
 * a randomly chosen path, and the background music switches to a random gift track. Clicking the
 * gift opens a yes/no dialog; a watched ad fires watchAdSucceedEvents and ends the show, while no
 * ad opens a tip dialog. ShowOver hides the gift, restores the game music and restarts the
 * countdown.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.Events;

public class FlyRewardControl : MonoBehaviour
{
    [Header("---出现时间间隔（单位：秒）")]
    public float intervalTime = 120;

    [Header("---当前剩余时间（单位：秒）")]
    public float nowTime = 120;

    [Header("---Gift背景音乐列表（随机）")]
    public List<string> giftBGMusics = new List<string>(1){ "GIFT" };

    [Header("--- 对话框")]
    public string confirmTitle = "Rewarded";
    public string noAdDialogTitle = "No Ad Available";

    [Header("---飞行曲线列表列表（随机）")]
    public List<CurvySplineBase> pathList = new List<CurvySplineBase>();

    public UnityEvent watchAdSucceedEvents = new UnityEvent();

    private string gameBGMusic;

    public DialogPanel_FlyReward dialogPanel_FlyReward;

    [SerializeField]
    FlyFollowSpline _flyFollowSpline;

    public FlyFollowSpline flyFollowSpline
    {
        get { CheckFlyFollowSpline(); return _flyFollowSpline; }
    }

    public GameObject flyingGift;

    /// <summary>
    /// While true the countdown pauses, so only one gift flies at a time.
    /// </summary>
    bool isShowing = false;
    void Start()
    {
        Init();
    }

    void CheckFlyFollowSpline()
    {
        if (_flyFollowSpline == null)
        {
            _flyFollowSpline = GetComponentInChildren<FlyFollowSpline>();
        }
    }

    public void Init()
    {
        // Null paths are removed in place; stepping i back rechecks the element that moved into
        // the freed slot.
        for (int i = 0; i < pathList.Count; i++)
        {
            if (pathList [i] == null)
            {
                pathList.RemoveAt (i);
                i--;
            }
        }
        CheckFlyFollowSpline();
        flyingGift.gameObject.SetActive(false);
        nowTime = intervalTime;
    }

    public void Update()
    {
        if (isShowing)
        {
            return;
        }
        if (nowTime <= 0)
        {
            StartShow();
        }
        else
        {
            nowTime -= Time.deltaTime;
        }
    }

    public void StartShow()
    {
        ChangeToGiftStateMusic ();
        flyingGift.gameObject.SetActive (true);
        isShowing = true;
        flyFollowSpline.Spline = RandomGiftPath ();
        // ReStart starts another StartMove coroutine, which resets the follower to InitialF on the
        // new path.
        flyFollowSpline.ReStart ();
        GoogleAnalyticsLogEvent ("Fly Git StartShow", Application.loadedLevelName, string.Empty, 0);
        Debug.Log (gameObject.name + " StartShow " + flyFollowSpline.Spline.gameObject.name + " --> Time " + Time.time, gameObject);
    }

    public CurvySplineBase RandomGiftPath()
    {
        if (pathList.Count == 0)
        {
            Debug.LogError ("Empty Gift path", gameObject);
            // With no paths, the follower keeps its current spline.
            return flyFollowSpline.Spline;
        }
        // Unity's integer Range excludes the maximum. With 3 paths, a value in 0..299 taken mod 3
        // gives each index 0..2 exactly 100 times.
        int totalAvailableItemsCount = pathList.Count * 100;
        int selectIndex = UnityEngine.Random.Range(0, totalAvailableItemsCount) % pathList.Count;

        return pathList[selectIndex];
    }

    public void ShowOver()
    {
        Debug.Log (gameObject.name + " ShowOver --> Time " + Time.time, gameObject);
        flyingGift.gameObject.SetActive(false);
        nowTime = intervalTime;
        isShowing = false;
        ChangeToNormalMusic ();
    }

    public void OnWatchAdSucceed()
    {
        if (watchAdSucceedEvents != null)
        {
            watchAdSucceedEvents.Invoke ();
        }
        Close();
        GoogleAnalyticsLogEvent ("Fly Git OnWatchAdSucceed", Application.loadedLevelName, string.Empty, 0);
    }

    public void Close()
    {
        ShowOver();
    }

    public void OnClickGift()
    {
        // Ad success calls OnWatchAdSucceed, no ad calls OnNoAD, and refusing has no callback.
        dialogPanel_FlyReward.ShowInfo("Get a gift by watching a short video!", null, false, OnWatchAdSucceed, OnNoAD,null,confirmTitle);
        GoogleAnalyticsLogEvent ("Fly Git On Click Gift", Application.loadedLevelName, string.Empty, 0);
    }

    public void OnNoAD()
    {
        // The message contains the phrase DialogPanel_FlyReward looks for, so the dialog uses its
        // no-ad look.
        dialogPanel_FlyReward.ShowInfo("No Ad Available!\n PLEASE CHECK YOUR INTERNET CONNECTION", null, true,null,null,null,noAdDialogTitle);
    }

    public void ChangeToGiftStateMusic()
    {
        // The playlist name saved here is restored by ChangeToNormalMusic, which then clears it.
        gameBGMusic = PlaylistController.InstanceByName("PlaylistController", true).startPlaylistName;

        string currentBGMusic = RandomGiftBgMusic();

        MasterAudio.StartPlaylist("PlaylistController", currentBGMusic );
    }

    public string RandomGiftBgMusic()
    {
        List<string> availableBgMusiclist = new List<string>();
        availableBgMusiclist.AddRange(giftBGMusics);
        // The current game track is removed from the choices; with giftBGMusics {"GIFT"} and game
        // track "GIFT", the list empties and "GIFT" is returned.
        availableBgMusiclist.Remove(gameBGMusic);
        if (availableBgMusiclist.Count == 0)
        {
            return gameBGMusic;
        }
        int totalAvailableItemsCount = availableBgMusiclist.Count * 100;
        int selectIndex = UnityEngine.Random.Range(0, totalAvailableItemsCount) % availableBgMusiclist.Count;
        return availableBgMusiclist[selectIndex];
    }

    public void ChangeToNormalMusic()
    {
        MasterAudio.StartPlaylist("PlaylistController", gameBGMusic);
        gameBGMusic = string.Empty;
    }

    /// <summary>
    /// Method used to log custom event to GA
    /// </summary>
    /// <param name="eventCategory">Event category.</param>
    /// <param name="eventAction">Event action.</param>
    /// <param name="eventLabel">Event label.</param>
    /// <param name="value">Event value.</param>
    public static void GoogleAnalyticsLogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        // The event is logged only when the Google Analytics instance exists; otherwise nothing is
        // sent.
        if (GoogleAnalyticsV4.getInstance() != null)
        {
            GoogleAnalyticsV4.getInstance().LogEvent(eventCategory, eventAction, eventLabel, value);
        }
    }
}
