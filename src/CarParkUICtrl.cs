using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// The driving session's screen: the level time (with the bus's own displays added by the
/// session), the info, mission and reward lines, the pause, fail, win and result panels, the win
/// figures and the camera, door, engine and skip buttons.
/// </summary>
public class CarParkUICtrl : MonoBehaviour
{
	public MissionUiControl missionUiControl;

	public GameObject timeRoot;
	public Text gameTime;
	public Text bestTime;
	public List<Text> additionGameTimeText = new List<Text>();
	public List<PropertyDisplayer> currentTimeProperty = new List<PropertyDisplayer>();
	public List<PropertyDisplayer> bestTimeProperty = new List<PropertyDisplayer>();
	public List<PropertyDisplayer> additionCurrentTimeProperty = new List<PropertyDisplayer>();
	public List<PropertyDisplayer> additionBestTimeProperty = new List<PropertyDisplayer>();

	public Text infoText;
	public Text missionInfoText;
	public Text rewardText;
	public float infoShowTime = 2f;

	public GameObject pausePanel;
	public GameObject failPanel;
	public GameObject winPanel;
	public GameObject resultPanel;
	public Text rewardmoney;

	public Text starMoney;
	public Text starInfo;
	public Text timeMoney;
	public Text timeInfo;
	public Text peopleMoney;
	public Text goodMoney;
	public Text goodInfo;
	public Text totalMoney;

	public TwoStateButton[] cameraButtons = new TwoStateButton[0];
	public GameObject openDoorButton;
	public GameObject closeDoorButton;
	public GameObject enginStarButton;
	public List<GameObject> engineStarHideItem = new List<GameObject>();
	public Button skipWalkingAnimationButton;

	float[] starTimes = new float[0];

	/// <summary>
	/// Shows the session's screen as it starts: no panel open, no door button, and the time only
	/// in level mode.
	/// </summary>
	public void Init()
	{
		UnlockTypePanel.ToggleOjectActive(false, pausePanel, failPanel, winPanel, resultPanel, openDoorButton, closeDoorButton);
		UnlockTypePanel.ToggleOjectActive(timeRoot, ModeInfo.GetSington().gameMode == NowGameMode.LevelMode);
		UnlockTypePanel.ToggleOjectActive(false, infoText, missionInfoText, rewardText);
	}

	/// <summary>
	/// The level's time is the full value of the time bars; the star times are the limits the best
	/// bars show, the highest one not yet passed.
	/// </summary>
	public void SetLevelTimeInfo(float levelTime, float g1st, float g2st, float g3st)
	{
		starTimes = new float[] { g3st, g2st, g1st };
		PropertyDisplayer.SetFullValue(currentTimeProperty, levelTime);
		PropertyDisplayer.SetFullValue(bestTimeProperty, levelTime);
		PropertyDisplayer.SetFullValue(additionCurrentTimeProperty, levelTime);
		PropertyDisplayer.SetFullValue(additionBestTimeProperty, levelTime);
		FreashTime(levelTime);
	}

	void Update()
	{
		if (CarParkGameRule.single != null && starTimes.Length > 0)
		{
			FreashTime(CarParkGameRule.single.time);
		}
	}

	void FreashTime(float time)
	{
		string timeString = GetTimeString(time);
		if (gameTime != null)
		{
			gameTime.text = timeString;
		}
		for (int i = 0; i < additionGameTimeText.Count; i++)
		{
			additionGameTimeText[i].text = timeString;
		}
		PropertyDisplayer.Fill(currentTimeProperty, time);
		PropertyDisplayer.Fill(additionCurrentTimeProperty, time);
		float best = starTimes[starTimes.Length - 1];
		for (int i = 0; i < starTimes.Length; i++)
		{
			if (time > starTimes[i])
			{
				best = starTimes[i];
				break;
			}
		}
		PropertyDisplayer.Fill(bestTimeProperty, best);
		PropertyDisplayer.Fill(additionBestTimeProperty, best);
	}

	/// <summary>
	/// Whole minutes and seconds, "mm:ss"; below zero reads "00:00".
	/// </summary>
	public string GetTimeString(float time)
	{
		int seconds = Mathf.Max(0, (int)time);
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	public void ShowInfo(string info)
	{
		ShowLine(infoText, info);
	}

	public void ShowMissionInfo(string info)
	{
		ShowLine(missionInfoText, info);
	}

	public void ShowReward(int reward)
	{
		ShowLine(rewardText, "+" + reward);
	}

	/// <summary>
	/// Shows the line for infoShowTime seconds of real time (it also shows while time is frozen); a
	/// new text restarts the time.
	/// </summary>
	void ShowLine(Text line, string info)
	{
		if (line == null)
		{
			return;
		}
		line.text = info;
		line.gameObject.SetActive(true);
		DOTween.Kill(line);
		DOVirtual.DelayedCall(infoShowTime, () => { line.gameObject.SetActive(false); }).SetId(line);
	}

	public void OpenPause()
	{
		UnlockTypePanel.ToggleOjectActive(pausePanel, true);
	}

	public void ClosePause()
	{
		UnlockTypePanel.ToggleOjectActive(pausePanel, false);
	}

	public void OpenFail()
	{
		UnlockTypePanel.ToggleOjectActive(failPanel, true);
	}

	public void OpenWin()
	{
		UnlockTypePanel.ToggleOjectActive(winPanel, true);
	}

	public void OpenResult()
	{
		UnlockTypePanel.ToggleOjectActive(resultPanel, true);
	}

	/// <summary>
	/// The win panel's figures: money for new stars and for time left with how each was counted,
	/// the passengers' money, and their total.
	/// </summary>
	public void SetWinInfo(int starReward, int timeReward, string starCount, string timeCount, int peopleReward)
	{
		SetText(starMoney, starReward.ToString());
		SetText(starInfo, starCount);
		SetText(timeMoney, timeReward.ToString());
		SetText(timeInfo, timeCount);
		SetText(peopleMoney, peopleReward.ToString());
		SetText(totalMoney, (starReward + timeReward + peopleReward).ToString());
	}

	public void SetGoodInfo(int goodReward, string goodCount)
	{
		SetText(goodMoney, goodReward.ToString());
		SetText(goodInfo, goodCount);
	}

	static void SetText(Text text, string value)
	{
		if (text != null)
		{
			text.text = value;
		}
	}

	/// <summary>
	/// Shows or hides a button; a shown button can be pressed again.
	/// </summary>
	public void ToggleButton(GameObject button, bool flag)
	{
		if (button == null)
		{
			return;
		}
		button.SetActive(flag);
		Button uiButton = button.GetComponent<Button>();
		if (flag && uiButton != null)
		{
			uiButton.interactable = true;
		}
	}
}
