/*
 * Sets the sound and music settings in PlayerPrefs to on during Awake when they are missing. Then,
 * in Start, it mutes the MasterAudio mixer or the playlists when the stored value is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using DarkTonic.MasterAudio;

public class LevelController: MonoBehaviour {

	void Awake () {
		if (!PlayerPrefs.HasKey ("SoundSettings")) {
			PlayerPrefs.SetInt ("SoundSettings", 1);
		}

		if (!PlayerPrefs.HasKey ("MusicSettings")) {
			PlayerPrefs.SetInt ("MusicSettings", 1);
		}

	}

	void Start () {

		if (PlayerPrefs.HasKey ("SoundSettings") && PlayerPrefs.GetInt ("SoundSettings") == 0) {
			MasterAudio.MixerMuted = true;
		}

		if (PlayerPrefs.HasKey ("MusicSettings") && PlayerPrefs.GetInt ("MusicSettings") == 0) {
			MasterAudio.PlaylistsMuted = true;
		}

	}
	
	void Update () {

	}
	
}
