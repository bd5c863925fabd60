using UnityEngine;

public class NoADAvailable : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Only shows the no-ad message; it never tries to play an ad.
	/// </summary>
	public void OnClick()
	{
		InfoWindowsCtrl.AddNoADInfo();
	}
}
