/*
 * Builds the scene list by making one entry for each GDESceneDataData key and loading each entry's
 * data. It then broadcasts FreashSceneChoose, so the selected entry replies with FreashInfo and
 * the info text is filled in. OnNext loads the chosen scene, waiting 0.1 seconds when
 * CheckDestroyScene is true.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using DarkTonic.MasterAudio;

public class SceneSelect : MonoBehaviour {
	public LevelListMaker sceneCreator;
	public SceneButton nowButton;
	public Text info;
	void Start () {
		var keys=GDEDataExtensions.GetKeysList<GDESceneDataData>();
		var levelObjects = sceneCreator.MakeList (keys.Count);
		print ("levelkeys"+keys.Count);
		for(int i=0;i<levelObjects.Count;i++){
			levelObjects[i].GetComponent<SceneButton>().LoadData(keys[i]);
		}
		// Registers before the broadcast below, so the selected entry's FreashInfo reply can reach
		// this object.
		NotificationCenter.DefaultCenter.AddObserver (this,"FreashInfo");
		NotificationCenter.DefaultCenter.PostNotification (this,"FreashSceneChoose");
		MultiSceneManage.GetSingle ().LoadScene (Main.Sington().GetUserData().nowScene,null);	
	}

	void  FreashInfo(NotificationCenter.Notification note ){
		// The sender is the SceneButton whose key matched nowScene. Sake later shakes this same
		// button.
		nowButton = note.sender.gameObject.GetComponent<SceneButton>();
		info.text=note.sender.gameObject.GetComponent<SceneButton>().data.info;
	}
	public void Sake(){
		nowButton.GetComponent<UnlockAnimate>().shake();
	}
	public void OnBack(){
		ChangeScene.StartChange ("Cover",2f);
	}
	public void OnNext(){
		if(MultiSceneManage.GetSingle().CheckDestroyScene(Main.Sington ().GetUserData().nowScene)){
			DG.Tweening.DOVirtual.DelayedCall(0.1f,delegate{
				MultiSceneManage.GetSingle().LoadScene (Main.Sington().GetUserData().nowScene,null);	
				Loading.LoadScene ("ingame","Loading");
			});
		}else{
			MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene,null);	
			Loading.LoadScene ("ingame","Loading");
		}

	}
}
