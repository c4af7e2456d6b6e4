using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class JobTests
{
	static GameController Game => GameController.Instance;

	static UIManager UI => UIManager.Instance;

	static SoundManager Sound => SoundManager.Instance;

	static Player Player => Player.Instance;

	// The start's scenes on a fresh engine, loaded from the splash on; no frame run yet.
	static void Load (string scene, bool videoReady = false)
	{
		Engine.Reset ();
		AdNetwork.videoReady = videoReady;
		AdNetwork.shown.Clear ();
		BarMove.barSpeend = 1;
		Scenes.Register ();
		Engine.Load ("Splash");
		if (scene != "Splash") {
			Engine.Load (scene);
		}
	}

	// A started game with the player landed on the first bar.
	static Player Play (bool videoReady = false)
	{
		Load ("Game", videoReady);
		Engine.Frame ();
		UI.StartGame ();
		Engine.Run (0.2f);
		return Player;
	}

	static void Until (Func<bool> done, float seconds = 60)
	{
		for (int i = (int) (seconds * 60); !done (); i--) {
			Assert.True (i > 0, "timed out");
			Engine.Frame ();
		}
	}

	static bool Anim (string name) => Player.anim.GetBool (Animator.StringToHash (name));

	// Whether a jump press is taken, told by its sound.
	static bool JumpTaken ()
	{
		Sound.jump.Stop ();
		Player.JumpBtnDown ();
		return Sound.jump.isPlaying;
	}

	static void ObstacleAt (Vector3 position)
	{
		var obstacle = new GameObject ("Obstacle");
		obstacle.layer = LayerMask.NameToLayer ("Obstacle");
		obstacle.AddComponent<BoxCollider2D> ().isTrigger = true;
		obstacle.transform.position = position;
	}

	[Fact]
	public void SplashOpensTitleAfterTwoSecondsAndStartsAnalytics ()
	{
		Load ("Splash");
		string key = GameObject.FindObjectOfType<UmengControl> ().umengAndroidId;
		Engine.Run (1.9f);
		Assert.Equal ("Splash", Engine.scene);
		Engine.Run (0.2f);
		Assert.Equal (("Introduce", key, "android"), (Engine.scene, Umeng.Analytics.appKey, Umeng.Analytics.channelId));
	}

	[Fact]
	public void TitleSoundButtonFlipsFlagSpriteAndMusicAndPlayOpensGame ()
	{
		Load ("Introduce");
		Engine.Frame ();
		var title = GameObject.FindObjectOfType<Introduce> ();
		Assert.Equal (new[] { "banner" }, AdNetwork.shown);
		Assert.Equal ((title.soundOn, true), (title.soundBtn.sprite, title.titleAudio.isPlaying));
		title.SoundOnOff ();
		Assert.Equal ((0, title.soundOff, false), (PlayerPrefs.GetInt ("Sound", 1), title.soundBtn.sprite, title.titleAudio.isPlaying));
		title.SoundOnOff ();
		Assert.Equal ((1, title.soundOn, true), (PlayerPrefs.GetInt ("Sound", 0), title.soundBtn.sprite, title.titleAudio.isPlaying));
		title.PlayBtn_Onclick ();
		Engine.Frame ();
		Assert.Equal ("Game", Engine.scene);
	}

	[Fact]
	public void GameWaitsFrozenUnderTheHelpUntilStart ()
	{
		Load ("Game");
		Engine.Run (1);
		Assert.Equal ((0f, 0f, true, true, "banner"), (Time.timeScale, Game.GetDistance (), UI.help.activeSelf, Sound.mainAudio.isPlaying, AdNetwork.shown.Single ()));
		UI.StartGame ();
		Engine.Run (1);
		Assert.False (UI.help.activeSelf);
		Assert.Equal (Game.distanceFactor, Game.GetDistance (), 3);
	}

	[Fact]
	public void DistanceShowsRoundedAndRaisesTheLevel ()
	{
		Play ().gameObject.SetActive (false);
		Until (() => {
			float d = Game.GetDistance ();
			Assert.Equal (Mathf.Round (d) + "米", UI.distanceTxt.text);
			Assert.Equal (d >= 200 ? 4 : d >= 150 ? 3 : d >= 100 ? 2 : 1, Game.HardLevel);
			return Game.HardLevel == 4;
		});
	}

	[Fact]
	public void BarsSpawnHideAndHardenWithTheLevel ()
	{
		Play ().gameObject.SetActive (false);
		var easy = Game.easyBars.GetComponentsInChildren<BarMove> (true);
		var normal = Game.normalBars.GetComponentsInChildren<BarMove> (true);
		Assert.Equal (new[] { true, false, false, false }, easy.Concat (normal).Select (b => b.gameObject.activeSelf));
		Until (() => easy [1].gameObject.activeSelf);
		// Spawned when the first bar's right end passed the check point by distanceCheck, off the right edge.
		Assert.InRange (Game.checkPoint.localPosition.x - (easy [0].transform.localPosition.x + 2) - Game.distanceCheck, 0, 0.1f);
		Assert.True (easy [1].transform.localPosition.x - 2 > Game.checkPoint.localPosition.x);
		Until (() => !easy [0].gameObject.activeSelf);
		Assert.InRange (easy [0].transform.localPosition.x, -5.9f, -5.8125f);
		Until (() => Game.HardLevel == 2 && normal.Any (b => b.gameObject.activeSelf));
		Assert.All (normal, b => Assert.False (b.obstacles [0].activeSelf));
		var tree = GameObject.FindObjectOfType<TreeMove> ();
		Until (() => Game.HardLevel >= 3 && tree.transform.localPosition.x > 0);
		float x = tree.transform.localPosition.x;
		Engine.Frame ();
		Assert.Equal ((normal [0].speed + 2, x - (tree.speed + 2) / 60), (BarMove.barSpeend, tree.transform.localPosition.x));
		Until (() => Game.HardLevel == 4);
		var hidden = normal.Where (b => !b.gameObject.activeSelf).ToList ();
		Until (() => hidden.Any (b => b.gameObject.activeSelf));
		Assert.All (hidden.Where (b => b.gameObject.activeSelf), b => Assert.True (b.obstacles [0].activeSelf));
	}

	[Fact]
	public void SpawnBarReachesEveryBarAndFallsBackToTheNeighbourOfAShownOne ()
	{
		Load ("Game");
		Engine.Frame ();
		var bars = Game.easyBars.GetComponentsInChildren<BarMove> (true);
		var reached = new HashSet<BarMove> ();
		for (int i = 0; i < 60; i++) {
			// Alternates between all hidden and only one bar shown.
			foreach (var bar in bars) {
				bar.gameObject.SetActive (i % 3 == 0 ? false : bar == bars [i % 3 - 1]);
			}
			Game.SpawnBar ();
			reached.UnionWith (bars.Where (b => b.gameObject.activeSelf));
			Assert.Equal (i % 3 == 0 ? 1 : 2, bars.Count (b => b.gameObject.activeSelf));
		}
		Assert.Equal (bars.Length, reached.Count);
	}

	// Runs frames until the object moves right, which only a wrap does.
	static float WrapsTo (Component c)
	{
		float before = 0;
		Until (() => {
			before = c.transform.localPosition.x;
			Engine.Frame ();
			return c.transform.localPosition.x > before;
		});
		return c.transform.localPosition.x - before;
	}

	[Fact]
	public void SceneryWrapsAround ()
	{
		Play ().gameObject.SetActive (false);
		var tile = GameObject.FindObjectOfType<BackgroundMove> ();
		Assert.Equal (3 * tile.GetComponent<SpriteRenderer> ().bounds.size.x - tile.speed / 60, WrapsTo (tile), 3);
		var cloud = GameObject.FindObjectOfType<CloudMove> ();
		WrapsTo (cloud);
		Assert.Equal (Camera.main.orthographicSize * 1080 / 1920 + 1, cloud.transform.localPosition.x, 3);
		var tree = GameObject.FindObjectOfType<TreeMove> ();
		WrapsTo (tree);
		Assert.Equal (tree.startPoint_X_Asix, tree.transform.localPosition.x);
	}

	// Jumps near the end of the first bar, holding for the given frames, and gives the highest point
	// reached before landing on the next bar.
	static float JumpPeak (int heldFrames)
	{
		Play ();
		Engine.Run (0.55f);
		Assert.True (JumpTaken ());
		Engine.Frame ();
		Assert.Equal ((true, false, false), (Anim ("Jump"), Player.effect.activeSelf, JumpTaken ()));
		float peak = 0;
		for (int i = 1; !Player.effect.activeSelf; i++) {
			if (i == heldFrames) {
				Player.JumpBtnUp ();
			}
			Engine.Frame ();
			peak = Math.Max (peak, Player.transform.position.y);
		}
		Assert.Equal ((false, false, -2.25f), (Anim ("Jump"), Game.GameOver, Player.transform.position.y));
		return peak;
	}

	[Fact]
	public void HeldJumpRisesToMaxHeightAndAnEarlyReleaseJumpsLower ()
	{
		float held = JumpPeak (60);
		Assert.True (held >= Player.maxHeight);
		Assert.True (JumpPeak (2) < held);
	}

	[Fact]
	public void SpinFreezesAndShieldsFromGroundObstaclesForHalfASecond ()
	{
		var body = Play ().GetComponent<Rigidbody2D> ();
		ObstacleAt (Player.bodyPoint.position);
		Player.SpinBtnOnClick ();
		Assert.Equal ((RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition, true, true, false), (body.constraints, Anim ("Spin"), Sound.roll.isPlaying, JumpTaken ()));
		Engine.Run (0.45f);
		Assert.False (Game.GameOver);
		Engine.Run (0.15f);
		Assert.Equal ((true, false, RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX), (Game.GameOver, Anim ("Spin"), body.constraints));
	}

	[Fact]
	public void ObstacleOnTheGroundOrWithinSixUnitsBelowInTheAirKills ()
	{
		foreach (float below in new[] { 7, 5, 0 }) {
			Play ();
			if (below > 0) {
				Player.JumpBtnDown ();
				Engine.Run (0.3f);
			}
			ObstacleAt (Player.bodyPoint.position - new Vector3 (0, below));
			Engine.Frame ();
			Assert.Equal ((below < 6, below < 6, below < 6), (Game.GameOver, Anim ("Die"), Sound.stab.isPlaying));
			// A hit counts once, even while the player stays airborne over the obstacle.
			Sound.stab.Stop ();
			Engine.Frame ();
			Assert.False (Sound.stab.isPlaying);
		}
		Engine.Run (1.5f);
		Assert.Equal ((true, false, false), (Player.explosion.activeSelf, Player.bodyPoint.parent.gameObject.activeSelf, JumpTaken ()));
		Engine.Run (0.6f);
		Assert.Equal ((false, true), (Player.explosion.activeSelf, UI.ending.activeSelf));
	}

	[Fact]
	public void LastPointReleasesTheFreezeAndTheFallEndsTheGame ()
	{
		var body = Play ().GetComponent<Rigidbody2D> ();
		body.constraints |= RigidbodyConstraints2D.FreezePositionY;
		Until (() => (body.constraints & RigidbodyConstraints2D.FreezePositionY) == 0, 3);
		Assert.InRange (Game.easyBars.GetComponentsInChildren<BarMove> () [0].transform.localPosition.x + 2 - Player.transform.position.x, -0.4f, 0.4f);
		Until (() => Game.GameOver, 2);
		Assert.Equal ((true, false, false), (Sound.fall.isPlaying, Sound.stab.isPlaying, UI.showAds.activeSelf));
		Engine.Run (1.4f);
		Assert.False (UI.ending.activeSelf);
		Engine.Run (0.2f);
		Assert.True (UI.ending.activeSelf);
	}

	[Fact]
	public void WatchingTheVideoRevivesOnceAGame ()
	{
		Play (true);
		Until (() => UI.showAds.activeSelf, 3);
		Assert.Equal ((0f, true, false), (Time.timeScale, Sound.mainAudio.mute, Game.GameOver));
		UI.RequestShowAds ();
		Engine.Frame ();
		Assert.Equal ((-1f, -2.2f, 1f, false, false), (Player.transform.position.x, Player.transform.position.y, Time.timeScale, Sound.mainAudio.mute, UI.showAds.activeSelf));
		Engine.Run (1.5f);
		Assert.False (Game.GameOver);
		Until (() => Game.GameOver, 5);
		Assert.False (UI.showAds.activeSelf);
	}

	[Fact]
	public void DecliningTheOfferLetsTheFallOrTheHitEndTheGame ()
	{
		foreach (bool hit in new[] { false, true }) {
			Play (true);
			if (hit) {
				ObstacleAt (Player.bodyPoint.position);
			}
			Until (() => UI.showAds.activeSelf, 3);
			UI.CloseAdsTip ();
			Engine.Frame ();
			Assert.Equal ((true, hit, !hit), (Game.GameOver, Sound.stab.isPlaying, Sound.fall.isPlaying));
		}
	}

	[Fact]
	public void EndingPlaysResultAndPutsTheShownDistanceInTheTopThree ()
	{
		Play ();
		PlayerPrefs.SetFloat ("Score1", 500);
		PlayerPrefs.SetFloat ("Score2", 400);
		Until (() => UI.ending.activeSelf, 5);
		Assert.Equal ((false, true), (Sound.mainAudio.isPlaying, Sound.result.isPlaying));
		Assert.Equal (new[] { UI.distanceTxt.text, "500米", "400米", UI.distanceTxt.text }, new[] { UI.currentScoreTxt, UI.score1, UI.score2, UI.score3 }.Select (t => t.text));
	}

	[Theory]
	[InlineData (5, 50, 30, 10)]
	[InlineData (30, 50, 30, 10)]
	[InlineData (40, 50, 40, 30)]
	[InlineData (60, 60, 50, 30)]
	public void TopThreeStaysSorted (float distance, float first, float second, float third)
	{
		Load ("Game");
		PlayerPrefs.SetFloat ("Score1", 50);
		PlayerPrefs.SetFloat ("Score2", 30);
		PlayerPrefs.SetFloat ("Score3", 10);
		UI.UpdateDistance (distance);
		UI.Ending ();
		Assert.Equal (new[] { first, second, third }, new[] { "Score1", "Score2", "Score3" }.Select (k => PlayerPrefs.GetFloat (k)));
	}

	[Fact]
	public void PauseResumeExitAndPlayAgain ()
	{
		Play (true);
		UI.Pause ();
		Assert.Equal ((0f, true, true, "interstitial"), (Time.timeScale, UI.pause.activeSelf, Sound.mainAudio.mute, AdNetwork.shown.Last ()));
		UI.Resume ();
		Assert.Equal ((1f, false, false), (Time.timeScale, UI.pause.activeSelf, Sound.mainAudio.mute));
		Game.GameOver = true;
		UI.Pause ();
		Assert.Equal ((1f, false, 2), (Time.timeScale, UI.pause.activeSelf, AdNetwork.shown.Count));
		var ui = UI;
		UI.PlayAgain ();
		Engine.Frame ();
		Engine.Frame ();
		Assert.Equal (("Game", "interstitial"), (Engine.scene, AdNetwork.shown [2]));
		Assert.NotSame (ui, UI);
		UI.Exit ();
		Engine.Frame ();
		Assert.Equal (("Introduce", "video"), (Engine.scene, AdNetwork.shown [4]));
	}

	[Fact]
	public void SoundOffSilencesTitleAndGame ()
	{
		Load ("Introduce");
		PlayerPrefs.SetInt ("Sound", 0);
		Engine.Frame ();
		var title = GameObject.FindObjectOfType<Introduce> ();
		Assert.Equal ((title.soundOff, false), (title.soundBtn.sprite, title.titleAudio.isPlaying));
		title.PlayBtn_Onclick ();
		Engine.Frame ();
		Engine.Frame ();
		UI.StartGame ();
		Engine.Run (0.2f);
		Player.SpinBtnOnClick ();
		Engine.Run (0.6f);
		Assert.False (JumpTaken ());
		Until (() => UI.ending.activeSelf, 5);
		Assert.All (Sound.GetComponentsInChildren<AudioSource> (), a => Assert.False (a.isPlaying));
	}

	[Theory]
	[InlineData (720, 1600, 1080, 2400)]
	[InlineData (1200, 1600, 1440, 1920)]
	public void ScreenFitStretchesBackgroundAndMask (int width, int height, float maskWidth, float maskHeight)
	{
		Load ("Splash");
		Screen.SetResolution (width, height, true);
		Engine.Load ("Game");
		Assert.Equal (10f * width / height, GameObject.FindObjectOfType<BackgroundMove> ().GetComponent<SpriteRenderer> ().bounds.size.x, 3);
		var mask = (RectTransform) GameObject.FindObjectOfType<UIMaskLayer> ().transform;
		Engine.Frame ();
		Assert.Equal ((maskWidth, maskHeight), (mask.sizeDelta.x, mask.sizeDelta.y));
	}

	[Fact]
	public void SecondSingletonLogsAnErrorAndUnloadingClearsInstance ()
	{
		Load ("Game");
		var first = Sound;
		var error = Console.Error;
		var log = new StringWriter ();
		Console.SetError (log);
		new GameObject ("Copy").AddComponent<SoundManager> ();
		Console.SetError (error);
		Assert.Same (first, Sound);
		Assert.Contains ("second instance of singleton class SoundManager", log.ToString ());
		Engine.Load ("Introduce");
		Assert.Null (SoundManager.Instance);
	}
}
