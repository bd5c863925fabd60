// Stand-in for MasterAudio (DarkTonic.MasterAudio): nothing is heard; sounds and playlists are logged and remembered
// (playedSounds, the playlist controller's state), and PersistentAudioSettings volumes are kept in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		public static readonly List<string> playedSounds = new List<string>();
		public static PlaylistController OnlyPlaylistController { get { return PlaylistController.only; } }

		/// <summary>
		/// The volume argument is ignored here; MasterAudio plays the sound at that volume.
		/// </summary>
		public static void PlaySound(string sound, float volume = 1f) { Debug.Log("MasterAudio: play " + sound); playedSounds.Add(sound); }
		public static void StopAllOfSound(string sound) { Debug.Log("MasterAudio: stop " + sound); }
		public static void StopEverything() { Debug.Log("MasterAudio: stop everything"); StopAllPlaylists(); }
		public static void StartPlaylist(string playlist) { StartPlaylist("PlaylistController", playlist); }
		public static void StartPlaylist(string controller, string playlist)
		{
			Debug.Log("MasterAudio: playlist " + playlist);
			var c = PlaylistController.InstanceByName(controller);
			c.PlaylistName = c.startPlaylistName = playlist;
			c.PlaylistState = PlaylistController.PlaylistStates.Playing;
		}
		public static void TriggerPlaylistClip(string controller, string clip)
		{
			Debug.Log("MasterAudio: clip " + clip);
			var c = PlaylistController.InstanceByName(controller);
			c.clipName = clip;
			c.PlaylistState = PlaylistController.PlaylistStates.Playing;
		}
		public static void StopPlaylist(string controller) { PlaylistController.InstanceByName(controller).PlaylistState = PlaylistController.PlaylistStates.Stopped; }
		public static void StopAllPlaylists() { StopPlaylist("PlaylistController"); }
	}

	public class PlaylistController
	{
		public enum PlaylistStates { NotInScene, Stopped, Playing }
		internal static readonly PlaylistController only = new PlaylistController();
		public string startPlaylistName = "";
		public string PlaylistName = "";
		public string clipName = "";
		public PlaylistStates PlaylistState = PlaylistStates.Stopped;
		/// <summary>
		/// Returns the one shared controller whatever the name, and never reports a missing one,
		/// unlike MasterAudio, which looks the controller up by name.
		/// </summary>
		public static PlaylistController InstanceByName(string name, bool errorIfNotFound = true) { return only; }
	}

	public static class PersistentAudioSettings
	{
		static float? Get(string key) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : (float?)null; }
		static void Set(string key, float? value) { if (value.HasValue) PlayerPrefs.SetFloat(key, value.Value); else PlayerPrefs.DeleteKey(key); }
		public static float? MixerVolume { get { return Get("MA_mixerVolume"); } set { Set("MA_mixerVolume", value); } }
		public static float? MusicVolume { get { return Get("MA_musicVolume"); } set { Set("MA_musicVolume", value); } }
	}
}
