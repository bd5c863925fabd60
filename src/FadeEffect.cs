/*
 * Runs full-screen fades on a UI Image from a FadeCanvas prefab, one at a time through the static
 * single instance. DoFade fades to opaque, and only when a target object is given does it fade
 * back out and send that object the named message. DoChangeScene and BackLastScene fade in, load a
 * scene, fade out after keeptime, and destroy the canvas.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour {
	public Image fader;	
	public GameObject mobj;
	public string mfun;
	public float ftime;
	public float keeptime;
	public static FadeEffect single;
	public string SceneName;
	public static string LastSceneName;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void Change1(){
		Application.LoadLevel(SceneName);

		fader.DOFade (0, ftime).SetEase (Ease.Linear).SetUpdate(true).SetDelay(keeptime).OnComplete(FadeOver2);
	}

	void FadeOver2(){
		if(mobj!=null)
			mobj.SendMessage (mfun);
		Destroy (this.gameObject);
	}

	void FadeOver(){
		if(mobj!=null){
			fader.DOFade (0, ftime).SetEase (Ease.Linear).SetUpdate(true).SetDelay(keeptime).OnComplete(FadeOver2);
		}
	}

	public void StartFade(){
		fader.color=new Color(0,0,0,0);
		// SetUpdate(true) runs the tween on unscaled time, so fades continue even with timeScale
		// at zero.
		fader.DOFade (1, ftime).SetEase (Ease.Linear).SetUpdate(true).OnComplete (FadeOver);
	}

	public void StartFadeChangeScene(){
		fader.color=new Color(0,0,0,0);
		fader.DOFade (1, ftime).SetEase (Ease.Linear).SetUpdate(true).OnComplete (Change1);
	}

	public static void DoFade(float ftime , GameObject messobj=null,string messfun="",float keeptime=0){
		if(single==null){
			GameObject o=(GameObject)Instantiate(Resources.Load("FadeCanvas"));
			single=o.GetComponent<FadeEffect>();	
			single.ftime=ftime;
			single.keeptime=keeptime;
			single.mobj=messobj;
			single.mfun=messfun;
			single.StartFade();
		}
	}




	public static void BackLastScene(float ftime=0.5f,float keeptime=0.2f){
		if(single==null){
			GameObject o=(GameObject)Instantiate(Resources.Load("FadeCanvas"));
			single=o.GetComponent<FadeEffect>();	
			// Marking the component keeps its GameObject alive through the scene load that
			// follows.
			DontDestroyOnLoad(single);
			single.ftime=ftime;
			single.keeptime=keeptime;
			// Swaps names: the target becomes the stored previous scene and the current scene
			// becomes the new previous one, so repeated calls toggle between two scenes.
			single.SceneName=LastSceneName;
			LastSceneName=Application.loadedLevelName;
			single.StartFadeChangeScene();
		}
	}
	public static void DoChangeScene(string sceneName="",float ftime=0.5f,float keeptime=0.2f){
		if(single==null){
			GameObject o=(GameObject)Instantiate(Resources.Load("FadeCanvas"));
			single=o.GetComponent<FadeEffect>();	
			DontDestroyOnLoad(single);
			single.ftime=ftime;
			single.keeptime=keeptime;
			single.SceneName=sceneName;
			LastSceneName=Application.loadedLevelName;
			single.StartFadeChangeScene();
		}
	}
}
