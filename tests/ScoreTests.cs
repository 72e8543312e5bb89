/*
 * Kills go through Kill, which makes an enemy from a GameSceenControl prefab at x 3, throws one
 * dart after 6 frames and runs 30 more; hits and pick-ups go through Place. Score, lives and kill
 * counts are read both from GameContext statics and from label text, and the high score from
 * PlayerPrefs under strHightScore, so tests set those stores before Load. spawn: false keeps
 * spawned enemies out of the kill counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Kills and score, hits, pick-ups, and the lives and score calls.
public class ScoreTests : GameTest {

	[Fact]
	public void BlueKillOnLevel2ScoresCountsAndStoresTheHighScore() {
		Load("MapLv2", spawn: false);
		// One blue kill scores 100 and, with prefs cleared, stores 100 as the high score; the
		// label shows x1 while Number_Enemy_Blue_Die reads 2, and both values are pinned as they
		// stand.
		Kill(Game.enemyBlue);
		Assert.Empty(All<ControlEnemy>());
		Assert.Equal(0, ControlEnemy.numberEnemy);
		Assert.Equal("Score: 100", Game.lblScore.text);
		Assert.Equal(100, PlayerPrefs.GetInt(GameContext.strHightScore));
		Assert.Equal("x1", Game.lblNumberEnemyBlueDie.text);
		Assert.Equal(2, GameContext.Number_Enemy_Blue_Die);
	}

	[Fact]
	public void RedKillCountsRedAndKeepsAHigherHighScore() {
		// A stored 500 must survive the red kill unchanged, and the blue label must stay x0.
		PlayerPrefs.SetInt(GameContext.strHightScore, 500);
		Load("MapLv1", spawn: false);
		Kill(Game.enemyRed);
		Assert.Equal(1, GameContext.Number_Enemy_Red_Die);
		Assert.Equal("x0", Game.lblNumberEnemyBlueDie.text);
		Assert.Equal(500, PlayerPrefs.GetInt(GameContext.strHightScore));
	}

	[Fact]
	public void TenthBlueKillOnLevel2EndsTheLevel() {
		// Starting the count at 9, the first kill must not win and the second must, with the label
		// reading x10; 150 frames later MapLv3 is loaded.
		GameContext.Number_Enemy_Blue_Die = 9;
		Load("MapLv2", spawn: false);
		Kill(Game.enemyBlue);
		Assert.False(GameContext.Game_Win);
		Kill(Game.enemyBlue);
		Assert.Equal("x10", Game.lblNumberEnemyBlueDie.text);
		Assert.True(GameContext.Game_Win);
		Run(2.5f);
		Assert.Equal("MapLv3", Application.loadedLevelName);
	}

	[Fact]
	public void HitsCostPowerBeforeLives() {
		// From health 3 a dart leaves 2 and "boom" leaves 1; the blade at health 1 costs a life
		// instead, shown by the label going from 10 to 9 and a vibrate call in the output.
		ControlPlayer.health = 3;
		Load("MapLv1");
		Place("DartEnemy");
		Assert.Equal(2, ControlPlayer.health);
		Place("boom");
		Assert.Equal(1, ControlPlayer.health);
		string output = Printed(() => Place("blade_enemy"));
		Assert.Contains("Handheld.Vibrate", output);
		Assert.Equal("9", Game.liveNumber.text);
	}

	[Fact]
	public void HitAtZeroLivesIsGameOver() {
		// With one life the first dart takes the label to 0 without game over; the next hit ends
		// the game, stops the music and hides all controls.
		GameContext.lifeNumber = 1;
		Load("MapLv1");
		Place("DartEnemy");
		Assert.Equal("0", Game.liveNumber.text);
		Assert.False(GameContext.Game_Over);
		string output = Printed(() => Place("DartEnemy"));
		Assert.True(GameContext.Game_Over);
		Assert.True(GameManager.current.dialogGameOver.activeSelf);
		Assert.False(Music.instance.GetComponent<AudioSource>().isPlaying);
		Assert.Contains("AudioSource.PlayClipAtPoint gameover", output);
		Assert.Empty(ActiveControls());
	}

	[Fact]
	public void PowerUpsRaisePowerToThreeAndThrowExtraDarts() {
		Load("MapLv1");
		// Three power-ups leave health at 3 and none remain in the scene; a throw then makes
		// "dartsExtra" instead of "darts".
		for (int i = 0; i < 3; i++) {
			Place("powerup_player");
		}
		Assert.Equal(3, ControlPlayer.health);
		Assert.Empty(GameObject.FindGameObjectsWithTag("powerup_player"));
		Click("GameSceen", "ThrowDarts");
		Assert.Equal("dartsExtra(Clone)", All<Darts>().Single().gameObject.name);
	}

	[Fact]
	public void BonusLifeGivesRunSpeedOrALife() {
		Load("MapLv1");
		int lives = 0;
		// Each of six pickups shows one of two messages, and only "your life +1" adds a life, so
		// the expected total is 10 plus those counted.
		for (int i = 0; i < 6; i++) {
			Place("bonuslife");
			string message = Notification.Instance.lblMessenger.text;
			Assert.Contains(message, new[] { "run speed +1", "your life +1" });
			lives += message == "your life +1" ? 1 : 0;
		}
		Assert.Equal(10 + lives, GameContext.lifeNumber);
		Assert.Empty(GameObject.FindGameObjectsWithTag("bonuslife"));
	}

	[Fact]
	public void NiemChuFreezesTheHeroThenRestores() {
		Load("MapLv1");
		Place("niemchu");
		Assert.True(GameContext.isNiemChu);
		Assert.Empty(ActiveControls());
		Input.Press(KeyCode.RightArrow);
		Run(1);
		Assert.Equal(0f, Hero.transform.position.x, 2);
		// After Time_NiemChu seconds, which Run turns into frames, the controls return and the
		// still pressed RightArrow carries the hero past x 1 in 30 frames.
		Run(GameContext.Time_NiemChu);
		Assert.False(GameContext.isNiemChu);
		Assert.Equal(4, ActiveControls().Length);
		Run(0.5f);
		Assert.True(Hero.transform.position.x > 1);
	}

	[Fact]
	public void AddLifeStopsAtTheCapMinusLifeAndAddScoreUpdateLabels() {
		// From 15, AddLife reaches 16 and a second call leaves 16 with "your life is max";
		// MinusLife then shows 15, and AddScore(250) from 0 shows "Score: 250".
		GameContext.lifeNumber = 15;
		Load("MapLv1");
		Game.AddLife();
		Assert.Equal("16", Game.liveNumber.text);
		Assert.Equal("your life +1", Notification.Instance.lblMessenger.text);
		Game.AddLife();
		Assert.Equal(16, GameContext.lifeNumber);
		Assert.Equal("your life is max", Notification.Instance.lblMessenger.text);
		Game.MinusLife();
		Assert.Equal("15", Game.liveNumber.text);
		Game.AddScore(250);
		Assert.Equal("Score: 250", Game.lblScore.text);
	}
}
