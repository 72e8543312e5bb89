using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene, PlayerPrefs and game statics, and drives a map built by the
// example's scene builder with frames, keys, button messages and placed objects.
public abstract class GameTest {
	protected GameTest() {
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		GameContext.Reset();
		GameContext.ResetGame();
		GameContext.isNiemChu = false;
		ControlPlayer.health = 1;
		ControlPlayer.directionDart = GameContext.DR_RIGHT;
		Application.isLoadingLevel = false;
		UnityEngine.Random.InitState(7);
		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode))) {
			Input.Release(key);
		}
	}

	protected static void Load(string scene, int control = GameContext.CONTROL_JOYSTICK, int level = GameContext.MODE_NORMAL, bool spawn = true) {
		PlayerPrefs.SetInt(GameContext.StrControl, control);
		PlayerPrefs.SetInt(GameContext.StrLevelMode, level);
		Scene.Build(scene);
		Game.isSpawEnemy = spawn;
		Engine.Frame();
	}

	protected static void Run(float seconds) {
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) {
			Engine.Frame();
		}
	}

	protected static void Hold(KeyCode key, float seconds) {
		Input.Press(key);
		Run(seconds);
		Input.Release(key);
	}

	protected static ControlPlayer Hero {
		get { return ControlPlayer.current; }
	}

	protected static GameSceenControl Game {
		get { return GameSceenControl.Instance; }
	}

	protected static T[] All<T>() where T : UnityEngine.Object {
		return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
	}

	protected static void Click(string target, string method) {
		GameObject.Find(target).SendMessage(method);
	}

	// Puts a trigger with that tag where the hero stands, and lets it touch him.
	protected static GameObject Place(string tag) {
		GameObject placed = Scene.Place(tag, Hero.transform.position.x, Hero.transform.position.y);
		Run(0.1f);
		return placed;
	}

	// Sends a dart from the hero at an enemy made from the prefab just right of him.
	protected static void Kill(GameObject prefab) {
		UnityEngine.Object.Instantiate(prefab, new Vector3(3, 0.5f, 0), Quaternion.identity);
		Run(0.1f);
		Click("GameSceen", "ThrowDarts");
		Click("GameSceen", "DisableFire");
		Run(0.5f);
	}

	protected static string[] ActiveControls() {
		GameObject[] controls = { Game.joystick, Game.btnControl, Game.btnCut, Game.btnThrowDarts, Game.btnPause };
		return controls.Where(c => c.activeSelf).Select(c => c.name).ToArray();
	}

	protected static string Printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
