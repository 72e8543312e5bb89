/*
 * Each test builds a map with Load, which also runs one frame, then advances game time with Run at
 * sixty frames a second, so Run(0.5f) is 30 frames and Run(0.1f) is 6. Placed triggers come from
 * Place, which puts the object on the hero and runs 6 frames so the touch has happened before the
 * asserts. Tests that pass spawn: false keep spawned enemies from touching the hero or changing
 * the counts being checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Trees, water and stairs, bosses, winning a map and the princess rescue.
public class MapTests : GameTest {

	[Fact]
	public void TreeLetsTheHeroClimbWithoutFalling() {
		Load("MapLv1");
		// Stretching the collider to 1 by 10 gives the tree height above the hero for the climb,
		// which must end between y 1.5 and 2.5.
		Place("Tree").GetComponent<BoxCollider2D>().size = new Vector2(1, 10);
		Hold(KeyCode.UpArrow, 0.5f);
		Run(0.1f);
		float y = Hero.transform.position.y;
		Assert.InRange(y, 1.5f, 2.5f);
		Run(0.5f);
		// Comparing to two decimals after another 30 frames checks that the hero keeps his height
		// on the tree instead of dropping to the ground.
		Assert.Equal(y, Hero.transform.position.y, 2);
	}

	[Fact]
	public void SittingInWaterShowsVoitho() {
		Load("MapLv1");
		Place("Water");
		Input.Press(KeyCode.DownArrow);
		Run(0.1f);
		Assert.True(Hero.isSitdown);
		Assert.True(Hero.voitho.activeSelf);
		Input.Release(KeyCode.DownArrow);
		Run(0.1f);
		Assert.False(Hero.voitho.activeSelf);
	}

	[Fact]
	public void LeavingAStairSetsItsLayerByTheWayOut() {
		Load("MapLv1");
		GameObject walkedOut = Place("stair");
		Hold(KeyCode.RightArrow, 0.5f);
		// Layers are checked by number: walking out sideways must leave layer 9, while the second
		// stair, placed at y 3, is left by jumping and falling back, which must leave layer 11.
		Assert.Equal(9, walkedOut.layer);
		GameObject fellOut = Scene.Place("stair", Hero.transform.position.x, 3);
		Hold(KeyCode.UpArrow, 0.1f);
		Run(1.5f);
		Assert.Equal(11, fellOut.layer);
	}

	[Theory]
	[InlineData("MapLv2", "boss_normal(Clone)")]
	[InlineData("MapLv4", "boss_lv1(Clone)")]
	public void PassingXMinus80CallsOneBossForTheMap(string scene, string boss) {
		Load(scene, spawn: false);
		// x -81 is just past -80, and 60 frames are given for the call; Single fails on none or on
		// more than one boss.
		Hero.transform.position = new Vector3(-81, 0.5f, 0);
		Run(1);
		Assert.Equal(boss, All<Boss>().Single().gameObject.name);
	}

	[Fact]
	public void CalledSpawnsPlaceBossesAndTheBonusLife() {
		Load("MapLv1", spawn: false);
		Game.SpawBossSS1();
		Game.SpawBoss2();
		Game.SpawItemBonus();
		Assert.Equal(2, All<Boss>().Length);
		Vector3 bonus = GameObject.FindGameObjectsWithTag("bonuslife").Single().transform.position;
		Assert.Equal(new[] { -8f, 1.9f }, new[] { bonus.x, bonus.y });
		Game.SpawBoss3();
		// No Boss3 exists after 54 frames but one does after 66, so it appears between those
		// times, level with the hero and moving toward his side.
		Run(0.9f);
		Assert.Empty(All<Boss3>());
		Run(0.2f);
		Boss3 boss = All<Boss3>().Single();
		Assert.Equal(Hero.transform.position.y, boss.transform.position.y, 2);
		Assert.Equal(boss.transform.position.x > Hero.transform.position.x, boss.isMoveLeft);
		Assert.False(boss.isMoveToPlayer);
	}

	[Theory]
	[InlineData("Game", "MapLv2")]
	[InlineData("MapLv1", "MapLv2")]
	[InlineData("MapLv2", "MapLv3")]
	[InlineData("MapLv4", "MapLv1")]
	public void WinningRunsOffAndLoadsTheNextMap(string scene, string next) {
		Load(scene);
		// Two seconds of play first let enemies appear; after MoveToEndGame the controls hide at
		// once, enemies are gone within 6 frames, and the scene changes only in the next 2
		// seconds. The last data row wraps MapLv4 back to MapLv1.
		Run(2);
		Hero.MoveToEndGame();
		Assert.True(GameContext.Game_Win);
		Assert.Empty(ActiveControls());
		Run(0.1f);
		Assert.Empty(All<ControlEnemy>());
		Assert.Equal(scene, Application.loadedLevelName);
		Run(2);
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Fact]
	public void ClimbingAboveTopGroundWinsLevel3() {
		Load("MapLv3");
		// RightArrow stays pressed for the whole test, since only UpArrow goes through Hold; the
		// next test's constructor releases it.
		Input.Press(KeyCode.RightArrow);
		Hold(KeyCode.UpArrow, 1.5f);
		Assert.Equal("MapLv4", Application.loadedLevelName);
	}

	[Fact]
	public void TouchingThePrincessWhileCuttingRunsTheRescue() {
		Load("MapLv4", spawn: false);
		// Cut is started before walking left onto the princess; the rescue stages are then checked
		// at 1, 7, 11 and 21 seconds.
		Click("GameSceen", "Cut");
		Hold(KeyCode.LeftArrow, 1);
		Assert.Empty(ActiveControls());
		Run(6);
		Assert.True(All<Princes>().Single().followPlayer);
		Assert.True(Hero.transform.position.y > Hero.topGround.transform.position.y);
		Run(4);
		Camera camera = Camera.main;
		Assert.True(camera.GetComponent<CameraFollowPlayer>().enabled);
		Assert.Equal(Hero.transform.position.x, camera.transform.position.x, 2);
		Assert.True(Hero.transform.position.y > 5);
		Run(10);
		Assert.False(camera.GetComponent<CameraFollowPlayer>().enabled);
		Assert.Equal(-25f, Hero.gravity);
		Assert.Equal(-70f, Hero.transform.position.x, 0);
		Assert.True(Hero.enemyFly.activeSelf);
		Assert.Equal(4, ActiveControls().Length);
	}
}
