/*
 * Drives the game UI: the distance label, start, pause and resume, the ad prompt raised by Player,
 * and the result screen with a top-three score table kept in PlayerPrefs. Pause and the ad prompt
 * both stop time with Time.timeScale = 0 and mute the music. Resume and CloseAdsTip undo that, and
 * CloseAdsTip also releases Player from waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : Singleton<UIManager> {
	UIManager ()
	{
	}

	private float distance;
	
	public Text distanceTxt;
	
	public Text currentScoreTxt;
	public Text score1;
	public Text score2;
	public Text score3;
	
	public GameObject help;
	public GameObject pause;
	public GameObject ending;
	public GameObject showAds;
	
	public void UpdateDistance (float distance)
	{
		// Stores the rounded distance for Ending to rank.
		this.distance = distance;
		distanceTxt.text = distance + "米";
	}
	
	public void StartGame ()
	{
		help.SetActive (false);
		
		// Unfreezes the time that GameController.Start stopped.
		Time.timeScale = 1;
	}
	
	public void Ending ()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			SoundManager.Instance.mainAudio.Stop ();
			SoundManager.Instance.result.Play ();
		}
		
		float firstScore = PlayerPrefs.GetFloat ("Score1", 0.0f);
		float secondScore = PlayerPrefs.GetFloat ("Score2", 0.0f);
		float thirdScore = PlayerPrefs.GetFloat ("Score3", 0.0f);
		
		// Inserts the run only on strict comparisons: scores 300, 200, 100 and a run of 250 give
		// 300, 250, 200, while a run equal to a stored score leaves the table as it was.
		if (distance > thirdScore) {
			if (distance < secondScore) {
				thirdScore = distance;
			} else if (distance > secondScore && distance < firstScore) {
				thirdScore = secondScore;
				secondScore = distance;
			} else if (distance > firstScore) {
				thirdScore = secondScore;
				secondScore = firstScore;
				firstScore = distance;
			}
		}
		
		PlayerPrefs.SetFloat ("Score1", firstScore);
		PlayerPrefs.SetFloat ("Score2", secondScore);
		PlayerPrefs.SetFloat ("Score3", thirdScore);
		
		// Copies the label text, so the shown result keeps the rounded value and its unit suffix.
		currentScoreTxt.text = distanceTxt.text;
		score1.text = firstScore + "米";
		score2.text = secondScore + "米";
		score3.text = thirdScore + "米";
		
		ending.SetActive (true);
	}
	
	public void PlayAgain ()
	{
		// LoadScene takes effect at the end of the frame, so the ad call after it still runs.
		SceneManager.LoadScene ("Game");
		
		AdsControl.Instance.showAds();
	}
	
	public void Pause ()
	{
		if (!GameController.Instance.GameOver) {
			Time.timeScale = 0;
			pause.SetActive (true);
			
			SoundManager.Instance.mainAudio.mute = true;
			
			AdsControl.Instance.showAds();
		}
	}
	
	public void Resume ()
	{
		pause.SetActive (false);
		Time.timeScale = 1;
		
		SoundManager.Instance.mainAudio.mute = false;
	}
	
	public void Exit ()
	{
		SceneManager.LoadScene ("Introduce");
		
		AdsControl.Instance.ShowRewardVideo();
	}
	
	#region test
	public void ShowAdsTip ()
	{
		Time.timeScale = 0;
		showAds.SetActive (true);
		
		SoundManager.Instance.mainAudio.mute = true;
	}
	
	public void RequestShowAds ()
	{
		AdsControl.Instance.ShowRewardVideo();
	}
	
	public void CloseAdsTip ()
	{
		showAds.SetActive (false);
		
		// Clears Player's waiting flag and turns physics back on before time resumes.
		Player.Instance.SetWaitState ();
		
		Time.timeScale = 1;
		
		SoundManager.Instance.mainAudio.mute = false;
	}
	#endregion
}
