/*
 * Records which level ids the player has completed in PlayerPrefs and decides when to offer a
 * rating dialog. One handler lives across scenes as a singleton, created from a Resources prefab
 * when first requested. Awake can reset the per-play baseline and shown count, then works out
 * whether the dialog may show. CompleteLevel adds an id, checks again, and then either shows the
 * dialog or goes straight to the close callback. Showing the dialog moves the baseline up to the
 * current list and raises the shown count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RatemeLevelHandler : MonoBehaviour {

	/// <summary>
	/// The shown count is stored as an int; the baseline and completed id lists are stored as
	/// comma-joined strings.
	/// </summary>
	public const string nowShowRatemeCountPrefsKey = "Rateme_nowShowRateme";
	public const string preLevelPrefsKey = "Rateme_preLevel";
	public const string nowLevelPrefsKey = "Rateme_nowLevel";
	/// <summary>
	/// The dialog becomes eligible once this many ids beyond the baseline list have been completed.
	/// </summary>
	public int showRatemeLevelInterval = 3;
	public int showRatemeCountLimit = 2;
	public bool countLimitOnlyCurrentPlay = true;
	public bool countLevelOnlyCurrentPlay = false;
	public List<string> preLevelIds = new List<string>();
	public List<string> nowLevelIds = new List<string>();
	public bool hasTwoLevel = true;
	public bool onlyShowDiaglogAfterGameCompleteMenu = true;
	private static RatemeLevelHandler instance;
	private bool canShowDialgoNow = false;
	private bool sceneChangeFlagWhileDelay = false;
	private UnityEngine.Events.UnityAction onCloseCallBack = null;

	public static RatemeLevelHandler Instance {
		get { 
			return GetInstance();
		}
	}

	public static RatemeLevelHandler UnSafeInstance {
		get { 
			return instance;
		}
	}
	/// <summary>
	/// Loads a prefab from Resources under the type's name and instantiates it; the new instance's
	/// Awake makes it the singleton and keeps it across scenes.
	/// </summary>
	public static RatemeLevelHandler GetInstance() {
		if(instance == null) {
			RatemeLevelHandler prefab 	= Resources.Load<RatemeLevelHandler>(typeof(RatemeLevelHandler).ToString());
			instance 					= Instantiate(prefab) as RatemeLevelHandler;
			instance.name 				= typeof(RatemeLevelHandler).Name;
			
			return instance;
		}
		else{
			return instance;
		}
	} 
		
	void Awake () {
		// Any later copy is destroyed, so only the first handler survives scene loads.
		if(instance == null || this == instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			if(countLevelOnlyCurrentPlay)
			{
				// Copies the completed list into the baseline, so only levels finished in this
				// play count toward the interval.
				UpdatePreLevel();
			}
			if(countLimitOnlyCurrentPlay)
			{
				PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey , 0);
				Debug.Log("Rest Reteme Count Limit : "+PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey , 0));
			}
			// Runs after the resets above because eligibility reads both stored lists and the
			// shown count.
			CheckLevelTrigger();
		}
		else {
			Destroy ( gameObject );
		}      
	}
	void Start () {
	}

	public void CompleteLevel(string levelId , UnityEngine.Events.UnityAction callBack	= null)
	{
		CompleteLevelWithoutDialog(levelId);
		// Kept so OnRatemeDialogClose can invoke it later, whether or not the dialog actually
		// appears.
		onCloseCallBack = callBack;
		if(onlyShowDiaglogAfterGameCompleteMenu)
		{
			ShowRatemeDialogWithCheck(callBack);
		}
		else
		{
			OnRatemeDialogClose();
		}

	}

	public void CompleteLevelWithoutDialog(string levelId)
	{
		// Clears the flag that OnLevelWasLoaded sets, so the next ShowRatemeDialogWithCheck may
		// show the dialog.
		sceneChangeFlagWhileDelay 		= false;
		// A duplicate id changes neither storage nor eligibility.
		if(!nowLevelIds.Contains(levelId))
		{
			nowLevelIds.Add(levelId);
			PlayerPrefs.SetString(nowLevelPrefsKey , List2String(nowLevelIds) );
			CheckLevelTrigger();
		}
		else
		{
			Debug.Log(" Already have target ID : "+levelId);
		}
	}

	[ContextMenu("CheckLevelTrigger")]
	void CheckLevelTrigger()
	{
		// Reloads both lists from storage on each check. Example: interval 3, a baseline of 2 ids
		// and a shown count of 1 against a limit of 2 make the dialog eligible once 5 ids are
		// stored, provided the SDK does not report rating as disabled.
		String2List(ref nowLevelIds 	, PlayerPrefs.GetString(nowLevelPrefsKey 	, string.Empty));
		String2List(ref preLevelIds 	, PlayerPrefs.GetString(preLevelPrefsKey	, string.Empty));

		Debug.Log("now Ids ("+List2String(nowLevelIds)+" ) --> Old ids ( "+List2String(preLevelIds)+" ) + current Limit : "+PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey , 0 )+" --> Limit In :"+showRatemeCountLimit);
		Debug.Log("Is Diable : "+SDKManager.Instance().IsRatemeDisabled());
		if( (nowLevelIds.Count >= (preLevelIds.Count + showRatemeLevelInterval)) 
			&& (
				(PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey , 0 ) < showRatemeCountLimit )
			)
			&&
			(
				SDKManager.Instance().IsRatemeDisabled() == false
			)
		)
		{
			canShowDialgoNow = true;
		}
		else
		{
			canShowDialgoNow = false;
		}
	}

	public void UpdatePreLevel()
	{
		PlayerPrefs.SetString(preLevelPrefsKey, PlayerPrefs.GetString(nowLevelPrefsKey , string.Empty));
	}

	public void AddShowRateMe()
	{
		PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey , PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey , 0) + 1);
	}

	public void ShowRatemeDialog()
	{
		// Runs before the dialog opens, so with a positive interval eligibility drops to false
		// until enough new levels are completed.
		OnShowRateMe();
		// In the two-step flow, "Yes" opens the rate panel, and only "No" fires the close callback
		// here.
		if(hasTwoLevel)
		{
			string title	= "Are you enjoying "+Application.productName+" ?";
			string okBtnTxt	= "Yes";
			MessageBox.ShowYesNoDialog(title , okBtnTxt
				, () => {
				MessageBox.ShowRatepanel(Application.productName);

			}
		, "No" , () => {
				OnRatemeDialogClose();
				MessageBox.Instance().CloseMessageBox();
			});
		}
		else
		{
			MessageBox.ShowYesNoDialog("Would you like to rate us?" , "Yes" , () => {
				OnRatemeDialogClose();
				SDKManager.Instance().ShowGameRatePage();
			}
			, "No" , OnRatemeDialogClose);
		}
	}

	public void OnShowRateMe()
	{
		UpdatePreLevel();
		AddShowRateMe();
		CheckLevelTrigger();
	}

	[ContextMenu("ResetPlayerPrefs")]
	public void ResetPlayerPrefs()
	{
		PlayerPrefs.DeleteKey(nowShowRatemeCountPrefsKey);
		PlayerPrefs.DeleteKey(preLevelPrefsKey);
		PlayerPrefs.DeleteKey(nowLevelPrefsKey);
	}

	/// <summary>
	/// Adds a comma after each id and then cuts off the last one; a null or empty list gives an
	/// empty string.
	/// </summary>
	static public string List2String(List<string> array)
	{	
		string output			= string.Empty;
		if(array != null && array.Count > 0)
		{
			for(int i = 0 ; i < array.Count ; ++i)
			{
				output += array[i]+",";
			}
			output 				= output.Substring(0 , output.Length - 1);
		}
		return output;
	}

	static public string[] String2Array(string str)
	{
		return str.Split(',');	
	}

	/// <summary>
	/// Splitting an empty string yields one empty entry, and removing it turns empty storage into
	/// an empty list; the list passed in must not be null.
	/// </summary>
	static public void String2List(ref List<string> array , string str)
	{
		array.Clear();
		array.AddRange(String2Array(str));
		if(string.IsNullOrEmpty(array[0]))
			array.RemoveAt(0);

	}

	public void ShowRatemeDialogWithCheck(UnityEngine.Events.UnityAction callBack)
	{
		Debug.Log("ShowRateMeDialogWithCheck : "+sceneChangeFlagWhileDelay+" canShowDialgoNow : "+canShowDialgoNow+" --> "+Time.time);
		if(!sceneChangeFlagWhileDelay && canShowDialgoNow)
		{
			ShowRatemeDialog();
		}
		else
		{
			OnRatemeDialogClose();
		}
	}
		
		
	public void OnLevelWasLoaded()
	{
		// Records that a scene has loaded since the last completion, so ShowRatemeDialogWithCheck
		// skips the dialog until CompleteLevelWithoutDialog clears the flag.
		sceneChangeFlagWhileDelay = true;
		// When the dialog is not limited to the completion menu, it appears on the next scene load
		// instead.
		if(!onlyShowDiaglogAfterGameCompleteMenu && canShowDialgoNow)
		{
			canShowDialgoNow = false; // 自動顯示在其他頁面不可再次顯示
			ShowRatemeDialog();
		}
	}

	public void OnRatemeDialogClose()
	{
		Debug.Log("OnRatemeDialogClose : "+Time.time);
		if(onCloseCallBack != null)
		{
			// The field is cleared before the call, so each stored callback fires at most once,
			// even if the callback closes the dialog again.
			UnityEngine.Events.UnityAction temp	= onCloseCallBack;
			onCloseCallBack						= null;
			temp();
		}
	}

	/// <summary>
	/// Counts the stored completed ids without touching the instance lists.
	/// </summary>
	public static int PlayedLevelCount()
	{
		List<string> array = new List<string>();
		String2List(ref array , PlayerPrefs.GetString(nowLevelPrefsKey , string.Empty));
		return array.Count;
	}

}
