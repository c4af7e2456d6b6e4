// Unity's part: builds the three scenes in code from the game's own classes, with the values a scene
// file would hold. Art is blank: a sprite is only a size.
using System.Reflection;
using TorlaRio.ZenveTro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register ()
	{
		Engine.Register ("Splash", Splash);
		Engine.Register ("Introduce", Introduce);
		Engine.Register ("Game", Game);
	}

	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y);
		return go;
	}

	static T Make<T> (string name, Transform parent = null, float x = 0, float y = 0) where T : Component
	{
		return Make (name, parent, x, y).AddComponent<T> ();
	}

	static T Sprite<T> (string name, Transform parent, float x, float y, float width, float height) where T : Component
	{
		var go = Make (name, parent, x, y);
		go.AddComponent<SpriteRenderer> ().sprite = new Sprite { name = name, size = new Vector2 (width, height) };
		return go.AddComponent<T> ();
	}

	static void Box (GameObject go, float width, float height, bool trigger = false, string tag = "Untagged")
	{
		var box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = trigger;
		go.tag = tag;
	}

	static void MainCamera ()
	{
		Make<Camera> ("Main Camera").gameObject.tag = "MainCamera";
	}

	static void Splash ()
	{
		Make<SplashControl> ("Splash");
		Make<UmengControl> ("Umeng").umengAndroidId = "umeng-android-key";
		Make<AdsControl> ("Ads");
	}

	static void Introduce ()
	{
		MainCamera ();
		var title = Make<Introduce> ("Title");
		title.soundBtn = Make<Image> ("Sound", title.transform);
		title.soundOn = new Sprite { name = "on" };
		title.soundOff = new Sprite { name = "off" };
		title.titleAudio = title.gameObject.AddComponent<AudioSource> ();
	}

	static void Game ()
	{
		MainCamera ();
		var controller = Make<GameController> ("GameController");
		controller.distanceFactor = 5;
		controller.distanceCheck = 1.5f;
		controller.checkPoint = Make ("CheckPoint").transform;
		controller.easyBars = Make ("EasyBars");
		controller.normalBars = Make ("NormalBars");
		for (int i = 0; i < 2; i++) {
			Bar (controller.easyBars, i == 0, false);
			Bar (controller.normalBars, false, true);
		}
		
		var backgrounds = Make ("Backgrounds").transform;
		for (int i = 0; i < 3; i++) {
			var tile = Sprite<BackgroundMove> ("Background", backgrounds, i * 5.625f, 0, 6, 10);
			tile.gameObject.AddComponent<StretchWithScreen> ();
			tile.speed = 0.5f;
		}
		Sprite<CloudMove> ("Cloud", null, 0, 3, 2, 1).speed = 0.5f;
		var tree = Sprite<TreeMove> ("Tree", null, 2, -1.5f, 1, 2);
		tree.startPoint_X_Asix = 4;
		tree.endPoint_X_Asix = -4;
		Box (Make ("CheckFall", null, 0, -6), 30, 1, true, "CheckFall");
		
		var body = Make ("Player", null, -1, -2.2f);
		body.AddComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
		Box (body, 0.5f, 0.5f);
		var player = body.AddComponent<Player> ();
		player.jumpForce = 6;
		player.maxHeight = -1;
		player.anim = body.AddComponent<Animator> ();
		player.bodyPoint = Make ("BodyPoint", Make ("Body", body.transform).transform).transform;
		player.effect = Make ("Effect", body.transform);
		player.effect.SetActive (false);
		player.explosion = Make ("Explosion", body.transform);
		player.explosion.SetActive (false);
		
		var sound = Make<SoundManager> ("SoundManager");
		AudioSource Audio () => sound.gameObject.AddComponent<AudioSource> ();
		sound.mainAudio = Audio ();
		sound.result = Audio ();
		sound.jump = Audio ();
		sound.fall = Audio ();
		sound.roll = Audio ();
		sound.stab = Audio ();
		
		var ui = Make<UIManager> ("Canvas");
		Text Label (string name) => Make<Text> (name, ui.transform);
		ui.distanceTxt = Label ("Distance");
		ui.distanceTxt.text = "0米";
		ui.currentScoreTxt = Label ("CurrentScore");
		ui.score1 = Label ("Score1");
		ui.score2 = Label ("Score2");
		ui.score3 = Label ("Score3");
		GameObject Panel (string name, bool shown)
		{
			var panel = Make (name, ui.transform);
			panel.SetActive (shown);
			return panel;
		}
		ui.help = Panel ("help", true);
		ui.pause = Panel ("pause", false);
		ui.ending = Panel ("ending", false);
		ui.showAds = Panel ("ads tip", false);
		var mask = Make ("Mask");
		mask.AddComponent<RectTransform> ();
		mask.AddComponent<UIMaskLayer> ();
	}

	// A bar with a solid box, a LastPoint trigger at its right end and, if asked, one obstacle on
	// top, hidden until level 4.
	static void Bar (GameObject parent, bool first, bool withObstacle)
	{
		var bar = Sprite<BarMove> ("Bar", parent.transform, 0, -3, 4, 1);
		Box (bar.gameObject, 4, 1, false, "Bar");
		bar.speed = 3;
		// A scene file sets this private serialized field.
		typeof (BarMove).GetField ("firstBar", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (bar, first);
		Box (Make ("LastPoint", bar.transform, 2, 0.5f), 0.2f, 2, true, "LastPoint");
		bar.obstacles = new GameObject[withObstacle ? 1 : 0];
		if (withObstacle) {
			var obstacle = Make ("Obstacle", bar.transform, 0, 0.75f);
			obstacle.layer = LayerMask.NameToLayer ("Obstacle");
			Box (obstacle, 0.4f, 0.5f, true);
			obstacle.SetActive (false);
			bar.obstacles [0] = obstacle;
		}
	}
}
