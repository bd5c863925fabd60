using UnityEngine;

public class WeatherCtrl : MonoBehaviour {
	public Material sky;
	public GameObject snow1;
	public GameObject snow2;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Each preset shows only its own snow and turns the other off, so switching back to normal or
	/// to small snow hides any snow already shown.
	/// </summary>
	public void SetNormal(){
		sky.SetFloat ("_Exposure" ,1.73f);
		snow1.SetActive (false);
		snow2.SetActive (false);
	}
	public void SetSmallSnow(){
		sky.SetFloat ("_Exposure" ,1.15f);
		snow1.SetActive (true);
		snow2.SetActive (false);
	}
	public void SetBigSnow(){
		sky.SetFloat ("_Exposure" ,0.83f);
		snow2.SetActive (true);
		snow1.SetActive (false);
	}
}
