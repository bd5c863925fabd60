/*
 * Shop panel that grants coins for watching a rewarded ad, with a cooldown kept in PlayerPrefs
 * across sessions. Start picks one of three tweened states, WatchAd, NoAdToWatch or Wait, from the
 * CanWatch flag and current ad readiness. When waiting, it also loads the saved LastReTime
 * deadline. Update switches to WatchAd once an ad becomes ready. While waiting, it counts down to
 * the deadline and restores the fitting state when the deadline passes. After a completed ad it
 * grants coinCount, sets a deadline ten minutes ahead and counts views; the third view sets
 * CanWatch to 0 and starts the wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using milaTor.Widget;

public class ShopWacthAd : SDKComponent
{
    public bool nowAdState;
    public bool wait;
    public int coinCount=1000;
    /// <summary>
    /// Seconds, counted as days since 1 January of year 1 × 86400 plus seconds of the day, so the
    /// count keeps growing across New Year.
    /// </summary>
    public double lastTime;
    public Text text;
    // Use this for initialization
    void Start()
    {
        nowAdState = SDKManager.Instance().IsRewardAdReady();
        if (PlayerPrefs.GetInt("CanWatch", 1) == 1)
        {
            if (nowAdState)
            {

                UITween.SetTweenTarget("WatchAd");
                UITween.SetTweenHide("NoAdToWatch");
                UITween.SetTweenHide("Wait");
            }
            else
            {

                UITween.SetTweenHide("WatchAd");
                UITween.SetTweenTarget("NoAdToWatch");
                UITween.SetTweenHide("Wait");
            }

        }
        else
        {

            lastTime = Double.Parse(PlayerPrefs.GetString("LastReTime"));
            wait = true;

            UITween.SetTweenHide("WatchAd");
            UITween.SetTweenHide("NoAdToWatch");
            UITween.SetTweenTarget("Wait");
  
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (!nowAdState && SDKManager.Instance().IsRewardAdReady())
        {
            nowAdState = true;
            // During a cooldown the Wait state stays visible; readiness is only remembered for
            // when the wait ends.
            if (!wait)
            {
                UITween.SetTweenTarget("WatchAd");
                UITween.SetTweenHide("NoAdToWatch");
                UITween.SetTweenHide("Wait");
            }
        }

        if (wait)
        {
            // Current time in the same units as lastTime; e.g. a deadline 90 seconds ahead gives
            // secondsLeft 90 and minutesLeft ceil(1.5) = 2.
            float secondsLeft = Convert.ToSingle(lastTime - ((Convert.ToDouble(DateTime.Now.Ticks / TimeSpan.TicksPerDay) * 86400) + DateTime.Now.TimeOfDay.TotalSeconds));
            int minutesLeft = (int)Mathf.Ceil((secondsLeft / 60));
            text.text = "" + minutesLeft;
            if (secondsLeft <= 0)
            {
                wait = false;
                PlayerPrefs.SetInt("CanWatch", 1);
                if (nowAdState)
                {
                    UITween.SetTweenTarget("WatchAd");
                    UITween.SetTweenHide("NoAdToWatch");
                    UITween.SetTweenHide("Wait");
                }    
                else
                {
                    UITween.SetTweenHide("WatchAd");
                    UITween.SetTweenTarget("NoAdToWatch");
                    UITween.SetTweenHide("Wait");
                }   
            }
        }
    }

    public void OnWatchVideo()
    {
        SDKManager.Instance().WatchRewardAd(this);
    }

    public override void OnRewardAdCompleted()
    {
        GoogleAnalyticsV4.instance.LogEvent("Watch Free Coin Ad", "Coin Count :" + coinCount.ToString() + " --> Time : " + Time.time,"money", 0);
        Debug.Log(gameObject.name + "OnRewardAdCompleted -> Add Coin Count :" + coinCount);
        ChangeCoin(coinCount);

        PlayerPrefs.SetString("LastReTime", (Convert.ToDouble(DateTime.Now.Ticks / TimeSpan.TicksPerDay) * 86400 + DateTime.Now.TimeOfDay.TotalSeconds + (10 * 60)).ToString());
        // Counts completed views; the count resets to 0 when the third view starts the cooldown.
        PlayerPrefs.SetInt("CanWatchTimes", PlayerPrefs.GetInt("CanWatchTimes", 0) + 1);//每隔10分休息 //促進購買
        if (PlayerPrefs.GetInt("CanWatchTimes", 0) >= 3)
        {
            PlayerPrefs.SetInt("CanWatch", 0);                                          //每隔10分休息 //促進購買
            PlayerPrefs.SetInt("CanWatchTimes", 0);                                     //每隔10分休息 //促進購買
            wait = true;
        }
        else
            wait = false;

        // Lets Update switch back to WatchAd once the next ad is ready, unless a cooldown is
        // running.
        nowAdState = false;

        lastTime = Double.Parse(PlayerPrefs.GetString("LastReTime"));

        UITween.SetTweenHide("WatchAd");
        UITween.SetTweenHide("NoAdToWatch");
        // Shown after every completed ad; without a cooldown it stays until another ad is ready.
        UITween.SetTweenTarget("Wait");


    }

    public void ChangeCoin(int count)
    {
        Main.Sington().GetUserData().money += count;
    }
}
