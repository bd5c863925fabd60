/*
 * Plays the MasterAudio sound group named by audioGroupName whenever PlaySound is invoked.
 */
using UnityEngine;

public class MasterAudioPlaySound : MonoBehaviour {
    public string audioGroupName;
  
    public void PlaySound()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound(audioGroupName);
    }
}
