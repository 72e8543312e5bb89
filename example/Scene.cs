// Lays out a map's scene as the Unity editor would have saved it: the objects, components and inspector
// values that the scripts read, as blank placeholders with no art.
using UnityEngine;
using Prime31;

public static class Scene {
	public const int GroundLayer = 8;
	public const int OneWayLayer = 10;
	public static readonly string[] Names = { "Game", "MapLv1", "MapLv2", "MapLv3", "MapLv4" };

	public static void Build(string sceneName) {
		int level = System.Array.IndexOf(Names, sceneName);
		Application.loadedLevelName = sceneName;
		// The menu reads the sound setting before it opens a map.
		SoundManager.SoundConfig();
		Solid("Ground", -55, -0.5f, 150, 1, GroundLayer);

		GameObject player = Make("Player", 0, level == 0 ? 6 : 0.5f);
		player.tag = "Player";
		player.AddComponent<BoxCollider2D>();
		player.AddComponent<Animator>();
		player.AddComponent<Rigidbody2D>();
		CharacterController2D controller = player.AddComponent<CharacterController2D>();
		controller.platformMask = 1 << GroundLayer;
		controller.oneWayPlatformMask = 1 << OneWayLayer;
		ControlPlayer hero = player.AddComponent<ControlPlayer>();
		hero.mask = controller.platformMask | controller.oneWayPlatformMask;
		hero.posWeapons_sitdown = player;
		hero.darts = Dart("darts", 1);
		hero.dartsExtra = Dart("dartsExtra", 2);
		hero.fireRate = 0.3f;
		hero.voitho = Hidden("voitho");
		hero.topGround = Make("topGround", 0, level == 3 ? 1 : level == 4 ? 1.5f : 0.5f);
		hero.clipNiemChu = Clip("niemchu");

		GameSceenControl game = Make("GameSceen", 0, 0).AddComponent<GameSceenControl>();
		game.curLevel = level;
		game.player = player;
		game.enemyBlue = Enemy("enemyBlue", 1);
		game.enemyRed = Enemy("enemyRed", 2);
		game.enemyBlack = Enemy("enemyBlack", 3);
		game.boss_normal = Boss<Boss>("boss_normal");
		game.boss_lv1 = Boss<Boss>("boss_lv1");
		game.boss_ss1 = Boss<Boss>("boss_ss1");
		game.boss_ss2 = Boss<Boss>("boss_ss2");
		game.boss_ss3 = Boss<Boss3>("boss_ss3");
		game.itemNiemChu = Prefab("itemNiemChu", "niemchu", 1, 1);
		game.itemBonusLife = Prefab("itemBonusLife", "bonuslife", 1, 1);
		game.lblScore = Make("lblScore", 0, 0).AddComponent<UILabel>();
		game.liveNumber = Make("liveNumber", 0, 0).AddComponent<UILabel>();
		game.lblNumberEnemyBlueDie = Make("lblNumberEnemyBlueDie", 0, 0).AddComponent<UILabel>();
		game.lblNumberEnemyBlueDie.text = "x0";
		game.PosEnemy = new GameObject[] { Make("PosEnemy0", 8, 0), Make("PosEnemy1", 8, 1.5f), Make("PosEnemy2", -8, 0), Make("PosEnemy3", -8, 1.5f) };
		game.joystick = Hidden("joystick");
		game.joystick.AddComponent<EasyJoystick>();
		game.btnControl = Hidden("btnControl");
		// The cut, throw and pause buttons wait for the drop-in on level 0.
		game.btnCut = Make("btnCut", 0, 0);
		game.btnThrowDarts = Make("btnThrowDarts", 0, 0);
		game.btnPause = Make("btnPause", 0, 0);
		game.btnCut.SetActive(level != 0);
		game.btnThrowDarts.SetActive(level != 0);
		game.btnPause.SetActive(level != 0);
		game.clipCut = Clip("cut");
		game.clipThrowDarts = Clip("throwdarts");

		GameManager manager = Make("GameManager", 0, 0).AddComponent<GameManager>();
		manager.dialogPause = Hidden("dialogPause");
		manager.dialogGameOver = Hidden("dialogGameOver");
		manager.spriteSound = Make("spriteSound", 0, 0).AddComponent<UISprite>();
		manager.spriteSound.spriteName = "bt_sound_on";
		manager.spriteMusic = Make("spriteMusic", 0, 0).AddComponent<UISprite>();
		manager.spriteMusic.spriteName = "bt_music_on";
		manager.clipGameOver = Clip("gameover");

		GameObject camera = Make("Main Camera", 0, 1.5f);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 1.5f, -10);
		camera.AddComponent<Camera>();
		SmoothFollow2 follow = camera.AddComponent<SmoothFollow2>();
		follow.target = player.transform;
		follow.offset = new Vector3(0, 1, -10);
		camera.AddComponent<CameraFollowPlayer>().enabled = false;
		GameObject music = Make("Music", 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<Music>();
		GameObject notification = Make("Notification", 0, 0);
		notification.AddComponent<Notification>().lblMessenger = notification.AddComponent<UILabel>();
		Make("Land", 0, -1).AddComponent<Land>();
		if (level == 2 || level == 3) {
			Make("Background", 0, 0).AddComponent<ScrollBackground>();
		}
		for (int i = 1; i <= 2; i++) {
			GameObject background = Make("background" + i, 0, 0);
			background.tag = "background";
			background.AddComponent<Animator>();
		}

		if (level == 3) {
			Solid("Ledge", 4.5f, 0.75f, 3, 1.5f, GroundLayer);
		}
		if (level == 4) {
			GameObject princes = Trigger("Princes", "Princes", -3, 0.5f, 1, 1);
			princes.AddComponent<Princes>();
			princes.AddComponent<Animator>();
			Solid("RaisedGround", -0.8f, 1.9f, 2.4f, 0.2f, OneWayLayer);
			hero.lastPos = Make("lastPos", -10, 0).transform;
			Trigger("boxmapboss", "boxmapboss", -32.5f, 9, 55, 8);
			hero.posLosePrinces = Make("posLosePrinces", -70, 0).transform;
			hero.enemyFly = Hidden("enemyFly");
		}
	}

	// What a level designer drops into the map: a small trigger with that tag.
	public static GameObject Place(string tag, float x, float y) {
		return Trigger(tag, tag, x, y, 1, 1);
	}

	static GameObject Make(string name, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Hidden(string name) {
		GameObject go = Make(name, 0, 0);
		go.SetActive(false);
		return go;
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	static GameObject Solid(string name, float x, float y, float width, float height, int layer) {
		GameObject go = Make(name, x, y);
		go.layer = layer;
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	static GameObject Trigger(string name, string tag, float x, float y, float width, float height) {
		GameObject go = Solid(name, x, y, width, height, 0);
		go.tag = tag;
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		return go;
	}

	// Prefabs are kept in the scene as inactive objects; Instantiate makes active copies.
	static GameObject Prefab(string name, string tag, float width, float height) {
		GameObject go = Trigger(name, tag, 0, -50, width, height);
		go.SetActive(false);
		return go;
	}

	static GameObject Enemy(string name, int type) {
		GameObject enemy = Prefab(name, "enemy", 1.5f, 2.5f);
		enemy.AddComponent<ControlEnemy>().typeEnemy = type;
		return enemy;
	}

	static GameObject Boss<T>(string name) where T : Boss, new() {
		GameObject boss = Prefab(name, "boss", 2, 2);
		boss.AddComponent<T>();
		return boss;
	}

	static GameObject Dart(string name, int type) {
		GameObject dart = Prefab(name, "darts", 0.5f, 0.5f);
		Darts darts = dart.AddComponent<Darts>();
		darts.speed = 10;
		darts.typeDarts = type;
		return dart;
	}
}
