/*
 * Holds the game's audio sources for other scripts to play, and starts the background music at
 * Start if the saved Sound setting is on.
 */
using UnityEngine;

public class SoundManager: Singleton<SoundManager> {
	SoundManager ()
	{
	}
	 
	public AudioSource mainAudio;
	public AudioSource result;
	
	public AudioSource jump;
	public AudioSource fall;
	public AudioSource roll;
	public AudioSource stab;

	// Use this for initialization
	void Start ()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			mainAudio.Play ();
		}
	}
}
