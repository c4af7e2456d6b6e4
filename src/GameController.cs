/*
 * Tracks the distance run, derives the difficulty level from it, and enables pooled bars when
 * BarMove asks. Start freezes time until UIManager.StartGame resumes it. It also caches both bar
 * pools and places the check point on the right. While the game is not over, Update adds
 * distanceFactor per second and pushes the rounded distance to the UI.
 */
using UnityEngine;

public class GameController: Singleton<GameController> {
	private BarMove[] easyBarsList;
	private BarMove[] normalBarsList;
	private float distance;
	
	private int hardLevel = 1;
	public float distanceCheck = 1;
	public Transform checkPoint;
	
	[Space] 
	public float distanceFactor = 1;
	public GameObject easyBars;
	public GameObject normalBars;

	GameController ()
	{
	}
	
	public bool GameOver {
		get;
		set;
	}

	public int HardLevel {
		get {
			return hardLevel;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		Time.timeScale = 0;
		
		// Passing true includes inactive bars, so the cached pool covers bars waiting to be
		// spawned.
		easyBarsList = easyBars.GetComponentsInChildren<BarMove> (true);
		
		normalBarsList = normalBars.GetComponentsInChildren<BarMove> (true);
	
		Vector3 scrPos = Camera.main.ScreenToWorldPoint (Vector3.zero);
		// Puts the check point at the mirrored left edge, on the right side; BarMove measures
		// spawn spacing from it.
		checkPoint.localPosition = new Vector3 (-scrPos.x, checkPoint.localPosition.y, 0);
	
		AdsControl.Instance.ShowBannerAds();
		AdsControl.Instance.hasShowVideoAds = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!GameOver) {
			distance += Time.deltaTime * distanceFactor;
			
			UIManager.Instance.UpdateDistance (Mathf.Round (distance));
			
			// Levels: below 100 stays at 1, 100 up to 150 gives 2, 150 up to 200 gives 3, and 200
			// and over gives 4; e.g. distance 160 gives level 3.
			if (distance >= 100 && distance < 150) {
				hardLevel = 2;
			} else if (distance >= 150 && distance < 200) {
				hardLevel = 3;
				// Runs on every frame spent in the 150 to 200 band, so distanceFactor grows by one
				// per frame there.
				distanceFactor++;
			} else if (distance >= 200) {
				hardLevel = 4;
			}
		}
	}
	
	public void SpawnBar ()
	{
		BarMove[] barList = null;
		
		if (hardLevel == 1) {
			barList = easyBarsList;
		} else if (hardLevel >= 2) {
			barList = normalBarsList;
		}
		
		// Picks a random bar. If it is already active, the right neighbour is used, or the left
		// one when the pick is last, and nothing spawns if that bar is active too. E.g. length 5
		// with bar 4 active uses bar 3.
		int rand = Random.Range (0, barList.Length);
				
		if (barList [rand].gameObject.activeInHierarchy) {
			if (rand + 1 == barList.Length) {
				if (!barList [rand - 1].gameObject.activeInHierarchy) {
					barList [rand - 1].gameObject.SetActive (true);
				}
			} else {
				if (!barList [rand + 1].gameObject.activeInHierarchy) {	
					barList [rand + 1].gameObject.SetActive (true);
				}
			}
		} else {
			barList [rand].gameObject.SetActive (true);
		}
	}
	
	public float GetDistance ()
	{
		return distance;
	}
}
