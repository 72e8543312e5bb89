/*
 * The hero is driven by keys held with Hold, by button messages to "Player" and "GameSceen", and
 * by touches on the joystick's EasyJoystick, then positions, flags and object counts are checked
 * after set numbers of frames. The hero starts near x 0 on ground at y 0.5, which the landing
 * asserts use as the rest height. ActiveControls lists shown controls in a fixed order, which
 * Buttons follows.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

// Starting a map, spawning, moving by keys, buttons and joystick, darts and cuts.
public class PlayTests : GameTest {
	/// <summary>
	/// ActiveControls lists joystick and btnControl before btnCut, btnThrowDarts and btnPause, so
	/// the move control is put first when concatenated with these.
	/// </summary>
	static readonly string[] Buttons = { "btnCut", "btnThrowDarts", "btnPause" };

	[Theory]
	[InlineData(GameContext.CONTROL_JOYSTICK, "joystick")]
	[InlineData(GameContext.CONTROL_BUTTON, "btnControl")]
	public void StartingAMapSetsLevelLabelsAndControls(int control, string shown) {
		// Seven lives set before Load must show on the liveNumber label as "7" once the map
		// starts.
		GameContext.lifeNumber = 7;
		Load("MapLv1", control);
		Assert.Equal(1, GameContext.curLevel);
		Assert.True(GameContext.Start_Game);
		Assert.Equal("7", Game.liveNumber.text);
		Assert.Equal("Score: 0", Game.lblScore.text);
		Assert.Equal(new[] { shown }.Concat(Buttons), ActiveControls());
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("niemchu").Length);
	}

	[Fact]
	public void Level0DropsTheHeroInThenStartsPlay() {
		// Music is turned off before Load so the check after the drop shows the level 0 start
		// keeps it stopped.
		PlayerPrefs.SetInt(GameContext.StrMusic, GameContext.MUSIC_OFF);
		Load("Game");
		Assert.False(GameContext.Start_Game);
		Assert.Empty(ActiveControls());
		// 72 frames cover the drop: before it no controls show and Start_Game is false, after it
		// the hero rests at y 0.5.
		Run(1.2f);
		Assert.True(GameContext.Start_Game);
		Assert.Equal(0.5f, Hero.transform.position.y, 2);
		Assert.Equal(new[] { "joystick" }.Concat(Buttons), ActiveControls());
		Assert.False(Music.instance.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Level0WonDuringTheDropRunsToTheEnd() {
		Load("Game");
		// Game_Win is set during the drop, and 210 frames later MapLv2 must be loaded.
		GameContext.Game_Win = true;
		Run(3.5f);
		Assert.Equal("MapLv2", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(GameContext.MODE_EASY, 4)]
	[InlineData(GameContext.MODE_NORMAL, 5)]
	[InlineData(GameContext.MODE_HARD, 6)]
	public void EnemiesSpawnOneASecondUpToOneOverTheCap(int mode, int most) {
		Load("MapLv2", level: mode);
		// After 150 frames three blue enemies exist; after another 8 seconds the count must sit at
		// 4, 5 or 6 for easy, normal and hard.
		Run(2.5f);
		Assert.Equal(3, All<ControlEnemy>().Length);
		Run(8);
		Assert.Equal(most, All<ControlEnemy>().Length);
		Assert.All(All<ControlEnemy>(), e => Assert.Equal(1, e.typeEnemy));
	}

	[Fact]
	public void BlackEnemiesComeOnlyOnLevel3() {
		Load("MapLv3", level: GameContext.MODE_HARD);
		Run(10);
		Assert.Contains(All<ControlEnemy>(), e => e.typeEnemy == 3);
		// The constructor clears only once per test, so the scene and context are cleared again
		// before the second Load.
		Engine.Clear();
		GameContext.Reset();
		Load("MapLv1", level: GameContext.MODE_HARD);
		Run(10);
		Assert.DoesNotContain(All<ControlEnemy>(), e => e.typeEnemy == 3);
	}

	[Fact]
	public void ArrowKeysRunFlipScrollAndStopAtTheLeftBound() {
		Load("MapLv2");
		Hold(KeyCode.RightArrow, 1);
		Assert.True(Hero.transform.position.x > 4);
		Assert.True(Hero.transform.localScale.x < 0);
		Assert.True(ScrollBackground.current.transform.position.x < 0);
		// x -117 puts the hero near the left bound; a second of LeftArrow must leave him between
		// -119 and -118, and localScale.x turns positive when facing left.
		Hero.transform.position = new Vector3(-117, 0.5f, 0);
		Hold(KeyCode.LeftArrow, 1);
		Assert.True(Hero.transform.localScale.x > 0);
		Assert.InRange(Hero.transform.position.x, -119f, -118f);
	}

	[Fact]
	public void UpArrowJumpsAndGravityLandsTheHero() {
		Load("MapLv1");
		Hold(KeyCode.UpArrow, 0.3f);
		Assert.True(Hero.transform.position.y > 2);
		Run(1.5f);
		// After 90 frames the hero is back at y 0.5 and CharacterController2D reports him
		// grounded.
		Assert.Equal(0.5f, Hero.transform.position.y, 2);
		Assert.True(Hero.GetComponent<CharacterController2D>().isGrounded);
	}

	[Fact]
	public void Level4WalkingSetsTheStairSpeed() {
		Load("MapLv4");
		Hold(KeyCode.RightArrow, 0.5f);
		Assert.Equal(3f, Hero.runSpeed);
	}

	[Theory]
	[InlineData(GameContext.CONTROL_BUTTON, true)]
	[InlineData(GameContext.CONTROL_JOYSTICK, false)]
	public void MoveButtonsRunTheHeroOnlyUnderButtonControl(int control, bool moves) {
		Load("MapLv1", control);
		// ButtonMoveRight starts a run and ButtonUpMoveRight stops it; under joystick control the
		// first must not carry him past x 1, and in both modes x must hold still over the last 30
		// frames.
		Click("Player", "ButtonMoveRight");
		Run(0.5f);
		Assert.Equal(moves, Hero.transform.position.x > 1);
		Click("Player", "ButtonUpMoveRight");
		Run(0.5f);
		float x = Hero.transform.position.x;
		Run(0.5f);
		Assert.Equal(x, Hero.transform.position.x, 2);
	}

	[Fact]
	public void JoystickAnglesSteerTheHero() {
		Load("MapLv1");
		EasyJoystick stick = Game.joystick.GetComponent<EasyJoystick>();
		// Touch takes a direction: (1, 0) runs right, (-1, 0) left, (0, -1) sits and (0, 1) jumps;
		// after Release and 2 seconds to land, x must not change.
		stick.Touch(new Vector2(1, 0));
		Run(0.5f);
		Assert.True(Hero.transform.position.x > 1);
		stick.Touch(new Vector2(-1, 0));
		Run(1);
		Assert.True(Hero.transform.position.x < 0);
		stick.Touch(new Vector2(0, -1));
		Run(0.2f);
		Assert.True(Hero.isSitdown);
		stick.Touch(new Vector2(0, 1));
		Run(0.3f);
		Assert.True(Hero.transform.position.y > 2);
		stick.Release();
		Run(2);
		float x = Hero.transform.position.x;
		Run(0.5f);
		Assert.Equal(x, Hero.transform.position.x, 2);
	}

	[Fact]
	public void DartFliesTheFacingWayFreezesInPauseAndVanishes() {
		Load("MapLv1");
		// Six frames of LeftArrow turn the hero left so the dart flies below x -3; while paused
		// its x must stay exactly the same for 60 frames, and four seconds after resuming the dart
		// is gone.
		Hold(KeyCode.LeftArrow, 0.1f);
		Click("GameSceen", "ThrowDarts");
		Run(0.5f);
		Darts dart = All<Darts>().Single();
		Assert.Equal("darts(Clone)", dart.gameObject.name);
		Assert.True(dart.transform.position.x < -3);
		Hold(KeyCode.Escape, 0.1f);
		float x = dart.transform.position.x;
		Run(1);
		Assert.Equal(x, dart.transform.position.x);
		Click("GameManager", "HideDialogPause");
		Run(4);
		Assert.Empty(All<Darts>());
	}

	[Fact]
	public void NextThrowWaitsForTheReleaseAndTheFireRate() {
		Load("MapLv1");
		// The repeat throw without DisableFire adds nothing; after DisableFire and the 30 frames
		// already run, a second dart comes, but a third with no frames between is refused even
		// after DisableFire.
		Click("GameSceen", "ThrowDarts");
		Run(0.5f);
		Click("GameSceen", "ThrowDarts");
		Assert.Single(All<Darts>());
		Click("GameSceen", "DisableFire");
		Click("GameSceen", "ThrowDarts");
		Assert.Equal(2, All<Darts>().Length);
		Click("GameSceen", "DisableFire");
		Click("GameSceen", "ThrowDarts");
		Assert.Equal(2, All<Darts>().Length);
	}

	[Fact]
	public void CuttingTurnsAsideEnemyDartsAndBladesUntilDisableCut() {
		Load("MapLv1");
		// While cutting, a placed dart and blade leave lives at 10; after DisableCut one dart
		// costs a life, as health starts at 1 from the base constructor.
		Click("GameSceen", "Cut");
		Assert.True(Hero.isCut);
		Place("DartEnemy");
		Place("blade_enemy");
		Assert.Equal(10, GameContext.lifeNumber);
		Click("GameSceen", "DisableCut");
		Place("DartEnemy");
		Assert.Equal(9, GameContext.lifeNumber);
	}
}
