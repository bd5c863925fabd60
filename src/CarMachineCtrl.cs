using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The bus's dashboard. Its time displays are added to the session's screen in level mode, so
/// they show the level time there; InitUI shows them only in that mode.
/// </summary>
public class CarMachineCtrl : MonoBehaviour
{
	public List<Text> additionGameTimeText = new List<Text>();
	public List<PropertyDisplayer> additionCurrentTimeProperty = new List<PropertyDisplayer>();
	public List<PropertyDisplayer> additionBestTimeProperty = new List<PropertyDisplayer>();
	public List<GameObject> levelModeItems = new List<GameObject>();

	public void InitUI()
	{
		UnlockTypePanel.ToggleOjectActive(levelModeItems, ModeInfo.GetSington().gameMode == NowGameMode.LevelMode);
	}
}
