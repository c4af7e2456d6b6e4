// The start: builds the scenes, loads "Splash", runs frames and turns typed commands into the button
// presses the scenes wire, printing one line of what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	// Each button with the scene that shows it.
	static readonly Dictionary<string, (string scene, Action press)> buttons = new Dictionary<string, (string, Action)> {
		["sound"] = ("Introduce", () => GameObject.FindObjectOfType<Introduce> ().SoundOnOff ()),
		["play"] = ("Introduce", () => GameObject.FindObjectOfType<Introduce> ().PlayBtn_Onclick ()),
		["start"] = ("Game", () => UIManager.Instance.StartGame ()),
		["jump"] = ("Game", () => Player.Instance.JumpBtnDown ()),
		["release"] = ("Game", () => Player.Instance.JumpBtnUp ()),
		["spin"] = ("Game", () => Player.Instance.SpinBtnOnClick ()),
		["pause"] = ("Game", () => UIManager.Instance.Pause ()),
		["resume"] = ("Game", () => UIManager.Instance.Resume ()),
		["exit"] = ("Game", () => UIManager.Instance.Exit ()),
		["again"] = ("Game", () => UIManager.Instance.PlayAgain ()),
		["video"] = ("Game", () => UIManager.Instance.RequestShowAds ()),
		["close"] = ("Game", () => UIManager.Instance.CloseAdsTip ())
	};

	public static void Main ()
	{
		Scenes.Register ();
		Engine.Load ("Splash");
		Console.WriteLine (Show ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			if (words [0] == "wait" && words.Length == 2 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
				Engine.Run (seconds);
			} else if (buttons.TryGetValue (words [0], out var button) && button.scene == Engine.scene) {
				button.press ();
				// A new scene is shown once its first frame has run.
				bool loads = Engine.pending != null;
				Engine.Frame ();
				if (loads) {
					Engine.Frame ();
				}
			} else {
				Console.WriteLine (buttons.ContainsKey (words [0]) ? "no " + words [0] + " button on this screen" : "unknown command: " + line);
				continue;
			}
			Console.WriteLine (Show ());
		}
	}

	static string Show ()
	{
		if (Engine.scene == "Introduce") {
			var title = GameObject.FindObjectOfType<Introduce> ();
			return "Introduce | sound " + title.soundBtn.sprite?.name + " | title music " + (title.titleAudio.isPlaying ? "playing" : "off");
		}
		if (Engine.scene != "Game") {
			return Engine.scene;
		}
		var ui = UIManager.Instance;
		var panels = new[] { ui.help, ui.pause, ui.showAds, ui.ending }.Where (p => p.activeSelf).Select (p => p.name);
		string shown = string.Format (CultureInfo.InvariantCulture, "Game | {0} | level {1} | height {2:0.00} | panels: {3}",
			ui.distanceTxt.text, GameController.Instance.HardLevel, Player.Instance.transform.position.y, string.Join (", ", panels));
		if (ui.ending.activeSelf) {
			shown += " | score " + ui.currentScoreTxt.text + " | top three " + ui.score1.text + " " + ui.score2.text + " " + ui.score3.text;
		}
		return shown;
	}
}
