/*
 * Holds the current game mode and several unlock flags, which are stored in PlayerPrefs as 0/1
 * ints, and also saves and restores a car position and angle. GetSington builds a host object that
 * survives scene loads and runs GameStartSet on it. On the first launch GameStartSet writes the
 * free and level flags as false and sets a marker, so later calls change nothing. Setting gameMode
 * posts SetModeUIState only when the value actually changes.
 */
using UnityEngine;

public class ModeInfo : MonoBehaviour 
{
	static private ModeInfo sington;

	public string FreeModeIsUnLockPrefs="FreeModeIsUnLock";
	string LevelModeUnlockPrefs="LevelModeUnlock";
	string sandModeUnlockPrefs="SandModeUnlock";


	public string carPosition_X="carPosition_X";
	public string carPosition_Y="carPosition_Y";
	public string carPosition_Z="carPosition_Z";
	public string carAngle_X="carAngle_X";
	public string carAngle_Y="carAngle_Y";
	public string carAngle_Z="carAngle_Z";

	private NowGameMode _gameMode=NowGameMode.LevelMode;
	public NowGameMode gameMode
	{
		get {
			return _gameMode;
		}
		set 
		{
			// Assigning the current mode again posts nothing, so UI listeners refresh only on a
			// real change.
			if(_gameMode!=value)
			{
				
				_gameMode = value;
				NotificationCenter.DefaultCenter.PostNotification(this,"SetModeUIState");
			}

		}
	}

	static public ModeInfo GetSington(){
		if(sington==null) {
			var container = new GameObject ();
			container.name = "ModeInfoSington";
			DontDestroyOnLoad(container);
			sington = container.AddComponent<ModeInfo> ();
			sington.GameStartSet();
		}
		return sington;
	}

	/// <summary>
	/// Writes six separate float keys. oldCarPosition and oldCarAngle read them back and get 0 for
	/// any key never written, so an unsaved car comes back at the origin with no rotation.
	/// </summary>
	public void StoreCarPosition(Vector3 position,Vector3 angle){
		PlayerPrefs.SetFloat (carPosition_X, position.x);
		PlayerPrefs.SetFloat (carPosition_Y, position.y);
		PlayerPrefs.SetFloat (carPosition_Z, position.z);
		PlayerPrefs.SetFloat (carAngle_X, angle.x);
		PlayerPrefs.SetFloat (carAngle_Y, angle.y);
		PlayerPrefs.SetFloat (carAngle_Z, angle.z);
	}

	public Vector3 oldCarPosition(){
		return new Vector3(PlayerPrefs.GetFloat(carPosition_X),
			PlayerPrefs.GetFloat(carPosition_Y),
			PlayerPrefs.GetFloat(carPosition_Z));
	}
	public Vector3 oldCarAngle(){
		return new Vector3(PlayerPrefs.GetFloat(carAngle_X),
			PlayerPrefs.GetFloat(carAngle_Y),
			PlayerPrefs.GetFloat(carAngle_Z));
	}

	void Start () {
		// This repeats the call made by GetSington, but the FristTime_Set marker makes the second
		// call do nothing.
		GameStartSet();
	}
	
	public void GameStartSet(){
		// GameStartSet resets only the free and level flags. The sand flag still reads false until
		// it is set, because of the default used by PlayerPrefsIntToBool.
		if(PlayerPrefs.GetInt("FristTime_Set",0)==0){
			IsFreeModeUnlock=false;
			IsLevelModeUnlock=false;
			// 游戏第一次启动下来进行的设置
			PlayerPrefs.SetInt("FristTime_Set",1);
		}
	}

	public bool IsFreeModeUnlock
	{
		get{
			
			return PlayerPrefsIntToBool(FreeModeIsUnLockPrefs);
		}
		set
		{
			BoolToPlayerPrefsInt(FreeModeIsUnLockPrefs,value);
		}
	}
	public bool IsLevelModeUnlock
	{
		get{
			return PlayerPrefsIntToBool(LevelModeUnlockPrefs);
		}
		set
		{
			BoolToPlayerPrefsInt(LevelModeUnlockPrefs,value);
		}
	}
	public bool IsSandModeUnlock
	{
		get{
			return PlayerPrefsIntToBool(sandModeUnlockPrefs);
		}
		set
		{
			BoolToPlayerPrefsInt(sandModeUnlockPrefs,value);
		}
	}
	public void UnlockFreeMode(){
		IsFreeModeUnlock = true;

	}
	public void UnlockLevelMode(){
		IsLevelModeUnlock = true;

	}

	/// <summary>
	/// Gets current stars number
	/// 获得当前总共关卡的星级数量
	/// </summary>
	/// <returns>The star number.</returns>
	public int NowStarNumber(){
		int num=0;
		// Scans the fixed level indices 0 to 64 and adds stars only for levels whose data key
		// exists.
		for(int i=0;i<65;i++){
			if(Main.Sington().GetLevelDataKey(i).ExistKey()){ 
				num += Main.Sington().GetNowLevelData(i).nowStars;
			
			}
		}
		return num;
	}

	public static bool PlayerPrefsIntToBool(string key)
	{
		return PlayerPrefsIntToBool(key,false);
	}

	public static bool PlayerPrefsIntToBool(string key, bool defaultValue)
	{
		// Only a stored 1 reads as true. A missing key falls back to defaultValue, and any other
		// stored int, such as 2, reads as false.
		return(PlayerPrefs.GetInt(key, ((defaultValue == true) ? 1 : 0)) == 1);
	}
	public static void BoolToPlayerPrefsInt(string key, bool value)
	{
		PlayerPrefs.SetInt(key, (value == true) ? 1 : 0);
	}
}
