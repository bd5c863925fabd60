/*
 * Drives a loading scene. LoadScene stores the destination in loadName and fades into the loading
 * scene through ChangeScene. In async mode, loading starts one second after Start and progress
 * feeds the text and fill image. Otherwise a keepTime countdown fakes progress and then hands off
 * to FadeEffect.DoChangeScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Loading : MonoBehaviour {
	public bool isAsync=true;
	private AsyncOperation async;
	private int progress=0;
	public float value;
	public float keepTime=0;
	private float totleTime=0;
	public Text LoadingText;
	public Image LoadingImage;
	public static string loadName="ingame";
	private bool isStart=false;
	// Use this for initialization
	void Start () {
		TimeManager.scale=1;
		totleTime=keepTime;
		if(isAsync)
			Invoke("StartLoadScene",1);
	}

	void StartLoadScene(){
		isStart=true;
		StartCoroutine (loadScene ());
	}

	IEnumerator loadScene(){		
		async =Application.LoadLevelAsync (loadName);
		yield return async;
	}

	void OnGUI(){
		
	}
	// Update is called once per frame
	void Update () {
		if (isAsync) {
			if(isStart){
				progress=(int)(async.progress*100);
				value=async.progress;
				if(LoadingText!=null)
					LoadingText.text=progress.ToString()+"%";
				LoadingImage.fillAmount=async.progress;
			}
		} else {
			if(keepTime<=0){
				FadeEffect.DoChangeScene(loadName);
			}else{
				
				keepTime-=Time.deltaTime;
				// Example: keepTime 2 with 0.5 left gives value 0.75, shown as 75%.
				value=1-(keepTime/totleTime);
				LoadingText.text=((int)(value*100)).ToString()+"%";
			}
		}
	}

	//调用方法
	public static void LoadScene(string sceneName,string loadingScene="Loading"){
		loadName=sceneName;				
		ChangeScene.StartChange(loadingScene,2);	
	}
}
