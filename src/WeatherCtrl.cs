using UnityEngine;

public class WeatherCtrl : MonoBehaviour {
	public Material sky;
	public GameObject snow1;
	public GameObject snow2;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// None of these methods turn a snow object off, so switching back to normal or to small snow
	/// leaves any snow already shown active.
	/// </summary>
	public void SetNormal(){
		sky.SetFloat ("_Exposure" ,1.73f);
		
	}
	public void SetSmallSnow(){
		sky.SetFloat ("_Exposure" ,1.15f);
		snow1.SetActive (true);
	}
	public void SetBigSnow(){
		sky.SetFloat ("_Exposure" ,0.83f);
		snow2.SetActive (true);
	}
}
