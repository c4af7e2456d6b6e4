using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashControl : MonoBehaviour {
	SplashControl ()
	{
	}

	private float timeSum;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		timeSum += Time.deltaTime;
		// Loads the title scene after 2 seconds; with no guard, the call repeats on each frame
		// until the scene switches.
		if(timeSum > 2.0f)
		{
			SceneManager.LoadScene("Introduce");
		}
	}
}
