/*
 * Runs the title screen: shows the saved Sound setting on the button and title music, toggles and
 * stores it on click, and loads the Game scene when play is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Introduce: MonoBehaviour {
	public Image soundBtn;
	public Sprite soundOn;
	public Sprite soundOff;

	public  AudioSource titleAudio;

	Introduce ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		// Sound defaults to on (1) when the key was never saved; the other scripts read the same
		// key before playing sounds.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			soundBtn.sprite = soundOn;
			titleAudio.Play();
			
		} else {
			soundBtn.sprite = soundOff;
		}

		AdsControl.Instance.ShowBannerAds();
	}
	
	public void SoundOnOff ()
	{
		// The saved value is flipped and persisted immediately, so the next scene sees the new
		// setting.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			soundBtn.sprite = soundOff;
			
			PlayerPrefs.SetInt ("Sound", 0);
			titleAudio.Stop();
		} else {
			
			soundBtn.sprite = soundOn;
			
			PlayerPrefs.SetInt ("Sound", 1);
			titleAudio.Play();
		}
	}
	
	public void PlayBtn_Onclick ()
	{
		SceneManager.LoadScene ("Game");
	}
}
