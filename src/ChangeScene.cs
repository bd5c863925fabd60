/*
 * Covers the screen with a texture whose alpha rises with real time, loads the target scene at
 * full opacity, then fades back out and destroys itself. StartChange spawns a single persistent
 * instance named changer and configures it.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

	public Texture image;
	public float nowalpha=0;
	public float addtime=5;
	public bool isOut=true;
	public string loadName=string.Empty;
	public static string lastSceneName=string.Empty;
	double lastTime=0;
	// Use this for initialization
	void Start () {
		lastTime=Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		// Real seconds since the previous frame, so the fade ignores time scale; with addtime 2
		// each direction takes about half a second.
		float usetime=Time.realtimeSinceStartup-(float)lastTime;
		if(isOut){
			nowalpha+=usetime*addtime;
			if(nowalpha>=1){
				nowalpha=1;
				isOut=false;
				// The scene being left is recorded before the load replaces it.
				lastSceneName=Application.loadedLevelName;
				DG.Tweening.DOTween.Clear(false);
				Application.LoadLevel(loadName);
			}
		}else{
			nowalpha-=usetime*addtime;
			if(nowalpha<=0){
				Destroy(gameObject);
			}
		}
		lastTime=Time.realtimeSinceStartup;
	}

	public void OnGUI(){
		GUI.depth=0;
		Color oldC=GUI.color;
		GUI.color=new Color(1,1,1,nowalpha);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),image);
		GUI.color=oldC;
	
	}
	//触发方法
	public static  void  StartChange(string scenename,float caddtime=2){				
		if (!GameObject.Find ("changer")) {
			GameObject changeObj =(GameObject)GameObject.Instantiate(Resources.Load("changer"));		
			DontDestroyOnLoad(changeObj);
			changeObj.GetComponent<ChangeScene>().addtime=caddtime;
			changeObj.GetComponent<ChangeScene>().loadName=scenename;
			changeObj.name="changer";					
		}
	}
}
