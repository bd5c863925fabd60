/*
 * Shows the player's life as a row of cell images plus a refill countdown. Every frame it compares
 * the number of enabled cells with the saved life value and turns one cell on or off toward it, so
 * a large gap closes over several frames. Each cell change tweens its scale and posts
 * "CheckBuyState".
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LifeSlider : MonoBehaviour {
    public Image[] cells;
    public Text timeText;
    private int oldLifeNumber;
    private Image nowCell;
    private bool changePesent = true;

    public void Start()
    {
        // The "OnBuy" notification opens the life purchase canvas loaded from Resources.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBuy");
        // When this saved flag is 1, ten lives are added every time the component starts.
        if (PlayerPrefs.GetInt("RealMoneyBuyPP") ==1)
        {
            PPAdder.GetSington().AddPlayerLife(10);
        }
    }

    private void Update()
    {
        FreshTime();
    }

    public void FreshTime()
    {
        SetPesent(PlayerPrefs.GetInt("playerLife"));
        if (Main.Sington().GetUserData().gamePP < Main.Sington().GetUserData().maxPP)
        {
            SetTime(timeText, PPAdder.GetSington().nowLifeWaitTime);
        }
        else
        {
            timeText.text = "00:00";
        }
    }

    public void OnBuy()
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("PPAddCanvas"));
    }
    /// <summary>
    /// Example: with 3 of 5 cells enabled and a saved life of 5, this frame enables a fourth cell
    /// and the next a fifth; equal counts change nothing.
    /// </summary>
    public void SetPesent(int pecent)
    {
        oldLifeNumber = 0;
        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i].enabled)
            {
                oldLifeNumber++;
            }
        }
        //根据oldLifeNumber的值来设置生命值
        if (oldLifeNumber<pecent)
        {
            //这里设置先多少生命值
            AddLife(1);
        }else if (oldLifeNumber>pecent)
        {
            //这里设置先多少生命值
            AddLife(-1);
        }
    }
    /// <summary>
    /// 设置生命的框
    /// </summary>
    /// <param name="Add">Add为1的时候加生命,Add为-1的时候减生命</param>
    public void AddLife(int Add)
    {
        for (int i = 0; i < cells.Length; i++)
        {
            if (Add == 1 && !cells[i].enabled)
            {
                cells[i].enabled = true;
                cells[i].transform.DOScale(new Vector3(1,1,1), 1);
                NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
                break;
            }else if (Add== -1)
            {
                // Removing life turns off the last cell if it is on; otherwise it turns off the
                // cell before the first disabled cell at index 1 or higher.
                if (cells[cells.Length-1].enabled)
                {
                    cells[cells.Length-1].transform.DOScale(new Vector3(0, 0, 0), 1);
                    cells[cells.Length-1].enabled = false;
                    NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
                    break;
                }
                else if (!cells[i].enabled&&(i-1)>=0)
                {
                    cells[i-1].transform.DOScale(new Vector3(0, 0, 0), 1);
                    cells[i-1].enabled = false;
                    NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
                    break;
                }
            }
        }
    }

    private void SetTime(Text text, float time)
    {
        // Example: 125 seconds shows "02:05"; from an hour up hours are added, so 3725 seconds
        // shows "01:02:05".
        if (time < 3600)
        {
            int minute = (int)(time / 60);
            int second = (int)(time - minute * 60);
            text.text = minute.ToString("00") + ":" + second.ToString("00");
        }
        else
        {
            TimeSpan ts = TimeSpan.FromSeconds(time);
            text.text = String.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        }
    }
}
