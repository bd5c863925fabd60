/*
 * Plays the help tween on enable and moves to the cover or level-select scene over two seconds.
 */
using UnityEngine;
using milaTor.Widget;

public class HelpCtrl : MonoBehaviour {

	void OnEnable(){
		UITween.ShowTween ("Help", true);
	}

	public void OnBack(){
		ChangeScene.StartChange ("Cover", 2.0f);
	}

	public void OnPlay(){
		ChangeScene.StartChange ("LevelSelect", 2.0f);
	}



}
