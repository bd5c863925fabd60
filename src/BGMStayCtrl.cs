using UnityEngine;
using DarkTonic.MasterAudio;

public class BGMStayCtrl : MonoBehaviour
{
    // Use this for initialization
    public string MusicName = "Cover";
    void Start()
    {
        // Delayed by 0.1 seconds, presumably so the playlist controller exists first.
        Invoke("PlayBGM", 0.1f);
    }

    void PlayBGM()
    {
        // Starts the playlist when nothing is playing, or when a different playlist is playing; if
        // both apply, StartPlaylist is called once.
        if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing)
            MasterAudio.StartPlaylist(MusicName);
        else if (MasterAudio.OnlyPlaylistController.PlaylistName != MusicName)
            MasterAudio.StartPlaylist(MusicName);
    }
}
