/*
 * Plays the named MasterAudio sound when the object starts and stops all of its instances when the
 * object is disabled.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SceneSoundPlay : MonoBehaviour {
	public string soundName = "Water_OceanLoop";
	void Start () {
		MasterAudio.PlaySound (soundName);	
	}
	void OnDisable(){
		MasterAudio.StopAllOfSound (soundName);
	}
}
