/*
 * On start, shows the free-mode objects and hides the normal-mode ones when the game isn't in
 * level mode, and does the reverse in level mode.
 */
using UnityEngine;

public class FreeModeUI : MonoBehaviour {
	public GameObject freeTips;
	public GameObject[] freeModeUI;
	public GameObject[] nomalModeUI;
	void Awake () {
	}
	void Start () {
		SetModeUI(ModeInfo.GetSington().gameMode != NowGameMode.LevelMode);
	}
	/// <summary>
	/// Both arrays must be assigned; each group is always set opposite to the other.
	/// </summary>
	public void SetModeUI(bool isFreeMode)
	{
		for (int j = 0;j<freeModeUI.Length;j++)
		{	
			freeModeUI[j].gameObject.SetActive(isFreeMode);			
		}
		for (int k = 0;k<nomalModeUI.Length;k++)
		{	
			nomalModeUI[k].SetActive(!isFreeMode);			
		}
	}
}
