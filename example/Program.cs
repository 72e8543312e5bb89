// The engine's part for one map: builds the scene, feeds it the commands read from standard input and runs
// its frames; see README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	static float start;

	public static int Main(string[] args) {
		foreach (string pair in args.Skip(1)) {
			string[] kv = pair.Split('=');
			PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
		}
		Load(args.Length > 0 ? args[0] : "MapLv1");
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) {
				continue;
			}
			if (w[0] == "press") {
				Input.Press(Enum.Parse<KeyCode>(w[1]));
			} else if (w[0] == "release") {
				Input.Release(Enum.Parse<KeyCode>(w[1]));
			} else if (w[0] == "click") {
				GameObject.Find(w[1]).SendMessage(w[2]);
			} else if (w[0] == "joystick") {
				EasyJoystick stick = GameSceenControl.Instance.joystick.GetComponent<EasyJoystick>();
				if (w[1] == "release") {
					stick.Release();
				} else {
					stick.Touch(new Vector2(Number(w[1]), Number(w[2])));
				}
			} else if (w[0] == "place") {
				Scene.Place(w[1], Number(w[2]), Number(w[3]));
			} else if (w[0] == "wait") {
				for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0; i--) {
					Engine.Frame();
					if (!LoadAsked()) {
						return 0;
					}
				}
				Console.WriteLine(Status());
			} else {
				Console.Error.WriteLine("unknown command: " + line);
			}
			if (!LoadAsked()) {
				return 0;
			}
		}
		Console.WriteLine(Status());
		return 0;
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// Builds the scene that the game asked for; false when that is "Home", which this code does not hold.
	static bool LoadAsked() {
		if (!Application.isLoadingLevel) {
			return true;
		}
		if (Application.loadedLevelName == "Home") {
			Console.WriteLine(Status());
			return false;
		}
		Engine.Clear();
		Load(Application.loadedLevelName);
		return true;
	}

	static void Load(string scene) {
		Application.isLoadingLevel = false;
		start = Time.time;
		Scene.Build(scene);
		// A loaded scene's scripts wake and start before any input reaches them.
		Engine.Frame();
	}

	static string Status() {
		GameSceenControl game = GameSceenControl.Instance;
		GameManager manager = GameManager.current;
		Transform hero = ControlPlayer.current.transform;
		GameObject[] controls = { game.joystick, game.btnControl, game.btnCut, game.btnThrowDarts, game.btnPause };
		string dialog = manager.dialogPause.activeSelf ? "pause" : manager.dialogGameOver.activeSelf ? "gameover" : "none";
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:0.00} scene={1} level={2} start={3} pause={4} win={5} over={6} lives={7} score={8} blue={9} msg={10} hero=({11:0.00},{12:0.00}) grounded={13} health={14} enemies={15} bosses={16} darts={17} controls={18} dialog={19} sound={20} music={21}",
			Time.time - start, Application.loadedLevelName, GameContext.curLevel, GameContext.Start_Game, GameContext.isPause,
			GameContext.Game_Win, GameContext.Game_Over, game.liveNumber.text, game.lblScore.text, game.lblNumberEnemyBlueDie.text,
			Notification.Instance.lblMessenger.text, hero.position.x, hero.position.y,
			hero.GetComponent<Prime31.CharacterController2D>().isGrounded, ControlPlayer.health,
			UnityEngine.Object.FindObjectsOfType(typeof(ControlEnemy)).Length, UnityEngine.Object.FindObjectsOfType(typeof(Boss)).Length,
			UnityEngine.Object.FindObjectsOfType(typeof(Darts)).Length, string.Join(",", controls.Where(c => c.activeSelf).Select(c => c.name)),
			dialog, manager.spriteSound.spriteName, manager.spriteMusic.spriteName);
	}
}
