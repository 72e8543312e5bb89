/*
 * Menus and helpers are driven by sending button messages to the "GameManager" and "GameSceen"
 * objects with Click, and by matching console text captured with Printed, where ad, toast and clip
 * playback calls show up. Sound and music choices live in PlayerPrefs, which the base constructor
 * clears, so a test that needs them off sets them before Load.
 */
using UnityEngine;
using Xunit;

// Pause, settings, replay and exit, the GameUtil helpers and the explosion.
public class MenuTests : GameTest {

	[Fact]
	public void EscapePausesWithTheSettingsSpritesAndResumeUnpauses() {
		// Both are set off before Load so the pause dialog's sprite names can be checked against
		// the stored values.
		PlayerPrefs.SetInt(GameContext.StrSound, GameContext.SOUND_OFF);
		PlayerPrefs.SetInt(GameContext.StrMusic, GameContext.MUSIC_OFF);
		Load("MapLv2");
		string ads = Printed(() => Hold(KeyCode.Escape, 0.1f));
		Assert.Contains("ShowAdmob.ShowInterstitial2", ads);
		Assert.Contains("ShowAdmob.showBanner", ads);
		Assert.True(GameContext.isPause);
		Assert.True(GameManager.current.dialogPause.activeSelf);
		Assert.Empty(ActiveControls());
		Assert.Equal("bt_sound_off", GameManager.current.spriteSound.spriteName);
		Assert.Equal("bt_music_off", GameManager.current.spriteMusic.spriteName);
		int enemies = All<ControlEnemy>().Length;
		// While paused, 120 frames of RightArrow must neither move the hero from x 0 nor change
		// the enemy count.
		Hold(KeyCode.RightArrow, 2);
		Assert.Equal(enemies, All<ControlEnemy>().Length);
		Assert.Equal(0f, Hero.transform.position.x, 2);
		Click("GameManager", "HideDialogPause");
		// 12 frames after HideDialogPause the flag and dialog are cleared; four controls are the
		// joystick plus three buttons, as btnControl stays hidden under joystick control.
		Run(0.2f);
		Assert.False(GameContext.isPause);
		Assert.False(GameManager.current.dialogPause.activeSelf);
		Assert.Equal(4, ActiveControls().Length);
	}

	[Fact]
	public void SoundAndMusicButtonsAlternateOffAndOn() {
		Load("MapLv1");
		AudioSource music = Music.instance.GetComponent<AudioSource>();
		// Each click flips its setting, so two rounds go off and then back on; the Cut click
		// between them checks that no clip plays while sound is off.
		Click("GameManager", "ChangeSound");
		Click("GameManager", "ChangeMusic");
		Assert.Equal(GameContext.SOUND_OFF, PlayerPrefs.GetInt(GameContext.StrSound));
		Assert.Equal(GameContext.MUSIC_OFF, PlayerPrefs.GetInt(GameContext.StrMusic));
		Assert.Equal("bt_sound_off", GameManager.current.spriteSound.spriteName);
		Assert.Equal("bt_music_off", GameManager.current.spriteMusic.spriteName);
		Assert.False(music.isPlaying);
		Assert.DoesNotContain("PlayClipAtPoint", Printed(() => Click("GameSceen", "Cut")));
		Click("GameManager", "ChangeSound");
		Click("GameManager", "ChangeMusic");
		Assert.Equal(GameContext.SOUND_ON, PlayerPrefs.GetInt(GameContext.StrSound));
		Assert.Equal("bt_sound_on", GameManager.current.spriteSound.spriteName);
		Assert.Equal("bt_music_on", GameManager.current.spriteMusic.spriteName);
		Assert.True(music.isPlaying);
		Assert.Contains("AudioSource.PlayClipAtPoint cut", Printed(() => Click("GameSceen", "Cut")));
	}

	[Fact]
	public void ReplayResetsTheRunAndExitGoesHome() {
		// Score 500 and 3 lives are set before Load so Replay can be seen putting them back to 0
		// and 10, with curLevel -1 and the "Game" scene loaded.
		GameContext.Score = 500;
		GameContext.lifeNumber = 3;
		Load("MapLv2");
		Click("GameManager", "Replay");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(0, GameContext.Score);
		Assert.Equal(10, GameContext.lifeNumber);
		Assert.Equal(-1, GameContext.curLevel);
		Click("GameManager", "ExitGameScreen");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void GameUtilReadsGridNamesFindsObjectsAndShowsDialogs() {
		Load("MapLv1");
		GameUtil util = GameUtil.Instance();
		// Names carry grid numbers as "map i j" and "item i j"; getI and getJ read the two
		// numbers, and GetObject(4, 3) is null because no object has them in that order.
		GameObject cell = new GameObject("map 3 4");
		GameObject item = new GameObject("item 3 4");
		Assert.Equal(3, util.getI(cell));
		Assert.Equal(4, util.getJ(cell));
		Assert.Same(cell, util.GetObject(3, 4));
		Assert.Same(item, util.GetObjectItem(3, 4));
		Assert.Null(util.GetObject(4, 3));
		GameObject dialog = GameManager.current.dialogPause;
		util.ShowDialog(dialog);
		Assert.True(GameContext.isPause && GameContext.isShowDialog && dialog.activeSelf);
		// isShowDialog drops as soon as the coroutine starts, while isPause and the dialog stay
		// until it resumes on a later frame, so 12 frames run before those are checked.
		GameManager.current.StartCoroutine(util.HideDialog(dialog));
		Assert.False(GameContext.isShowDialog);
		Run(0.2f);
		Assert.False(GameContext.isPause || dialog.activeSelf);
		string toast = Printed(() => util.ShowToast("hello"));
		Assert.Contains("ToastUtils.show", toast);
		Assert.Contains("hello", toast);
	}

	[Fact]
	public void ExplosionRemovesItsWholeObject() {
		Load("MapLv1");
		GameObject explosion = new GameObject("explosion");
		explosion.AddComponent<Explosion>();
		Run(0.1f);
		// After DestroyObj, 6 frames run before checking; the == null test uses Unity's equality,
		// which reports a destroyed object as null.
		explosion.SendMessage("DestroyObj");
		Run(0.1f);
		Assert.True(explosion == null);
		Assert.Null(GameObject.Find("explosion"));
	}
}
