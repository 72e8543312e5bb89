/*
 * Runs the gameplay scene. It reads the control style and difficulty from PlayerPrefs and shows
 * the matching input widgets. It spawns enemies on a one-second timer at random points along edges
 * marked by PosEnemy objects, spawns bosses on request, and keeps the score, high score and life
 * labels current. Shared state lives in GameContext statics and in ControlEnemy.numberEnemy, which
 * SpawEnemy compares against maxEnemy. Awake must run before Start, because Start and the control
 * methods use the settings that Awake reads.
 */
using UnityEngine;
using System.Collections;

public class GameSceenControl : MonoBehaviour {

	//enemy
	public GameObject enemyBlue;
	public GameObject enemyRed;
	public GameObject enemyBlack;
	
	//boss
	public GameObject boss_normal;
	public GameObject boss_lv1;
	public GameObject boss_ss1;
	public GameObject boss_ss2;
	public GameObject boss_ss3;
	
	//item
	public GameObject itemNiemChu;

	public UILabel lblNumberEnemyBlueDie;
	public UILabel lblScore;
	private int hightScore;

	//pos spaw enemy
	public GameObject[] PosEnemy;

	/// <summary>
	/// Set per scene; Awake copies it into GameContext.curLevel, which most methods here then read.
	/// </summary>
	public int curLevel;
	private Vector3 posSpawEnemy;

	public UILabel liveNumber;
	//control
	private int stateControl;
	public GameObject joystick;
	public GameObject btnCut;
	public GameObject btnThrowDarts;
	public GameObject btnPause;
	public GameObject btnControl;
	
	/// <summary>
	/// Cleared after the first boss spawned from Update, so Update spawns at most one boss per
	/// instance.
	/// </summary>
	private bool isNeedUpdate = true;
	
	private float spawRate = 1f;
	private float nextTimeSpaw;

	public bool isSpawEnemy = true;
	public bool isSpawBoss = false;
	
	public AudioClip clipCut;
	public AudioClip clipThrowDarts;
	private int stateLevelMode;
	public GameObject player;
	
	/// <summary>
	/// Stays 0 when the saved difficulty is not 1 to 3, for example when the key was never saved.
	/// </summary>
	private int maxEnemy;
	public static GameSceenControl mInstance;
	public static GameSceenControl Instance{
		get{
			if(mInstance == null){
				//for general gameobject
				mInstance = FindObjectOfType(typeof(GameSceenControl)) as GameSceenControl;
			}
			return mInstance;
		}
	}

	//prizes
	public GameObject itemBonusLife;

	int numberEnemyBlueDie = 0;
	/// <summary>
	/// Set by DelaySpawBoss3 and read back at its end to configure the spawned Boss3.
	/// </summary>
	bool isLeft;
	bool moveToPlayer;

	/// <summary>
	/// Awake runs before any Start, so scripts that read GameContext.curLevel in their own Start
	/// see this scene's level.
	/// </summary>
	void Awake(){
		GameContext.curLevel = curLevel;
		stateControl = PlayerPrefs.GetInt (GameContext.StrControl);
		stateLevelMode = PlayerPrefs.GetInt (GameContext.StrLevelMode);
	}

	void Start () {
		ShowAdmob.Instance.hideBanner ();

		//enemy 
		if(stateLevelMode == GameContext.MODE_EASY){
			// Example: NORMAL gives maxEnemy 4; because SpawEnemy tests numberEnemy <= maxEnemy, a
			// spawn still happens when numberEnemy is 4.
			maxEnemy = 3;
		}else if(stateLevelMode == GameContext.MODE_NORMAL){
			maxEnemy = 4;
		}else if(stateLevelMode == GameContext.MODE_HARD){
			maxEnemy = 5;
		}

		// Read once; AddScore compares against this cached value.
		hightScore = PlayerPrefs.GetInt (GameContext.strHightScore);
		liveNumber.text = ""+GameContext.lifeNumber;
		SetScore ();

		if (GameContext.curLevel != 0) {
			SetControl();
		}

		// Reads the inspector curLevel, which equals GameContext.curLevel after Awake; levels 0
		// and 1 get two items.
		if(curLevel == 0 || curLevel ==1){
			SpawItemNiemChu();
			SpawItemNiemChu();
		}
	
	}

	void SpawItemNiemChu(){
		int xPos = Random.Range (-20, -100);
		// Integer Range(1, 8) yields 1 to 7, so yPos is always a whole number despite its float
		// type.
		float yPos = Random.Range (1, 8);
		Instantiate (itemNiemChu, new Vector3 (xPos, yPos, 0), Quaternion.identity);
	}

	/// <summary>
	/// Shows neither widget when the saved control style is neither value, such as 0 for an unsaved
	/// key.
	/// </summary>
	void SetControl(){
		if (stateControl == GameContext.CONTROL_JOYSTICK) {
			joystick.SetActive (true);
		} else if (stateControl == GameContext.CONTROL_BUTTON) {
			btnControl.SetActive (true);
		}
	}

	/// <summary>
	/// Undoes HideControl but does not turn the spawn flags back on, so after DisableControl,
	/// Update spawns nothing again.
	/// </summary>
	public void EnableControl(){
		ShowAdmob.Instance.hideBanner ();
		GameContext.isControl = true;
		SetControl ();
		
		btnCut.SetActive (true);
		btnThrowDarts.SetActive (true);
		btnPause.SetActive (true);
	}

	/// <summary>
	/// Does what HideControl does, then stops both spawn paths and destroys every Boss,
	/// ControlEnemy, Darts and Dart_Enemy object, leaving the field empty.
	/// </summary>
	public void DisableControl(){
		ShowAdmob.Instance.showBanner ();
		if (stateControl == GameContext.CONTROL_JOYSTICK) {
			joystick.SetActive (false);
		} else if (stateControl == GameContext.CONTROL_BUTTON) {
			btnControl.SetActive (false);
		}
		
		btnCut.SetActive (false);
		btnThrowDarts.SetActive (false);
		btnPause.SetActive (false);
		GameContext.isControl = false;
		isSpawBoss = false;
		isSpawEnemy = false;
		
		Boss[] bossObjs = FindObjectsOfType (typeof(Boss)) as Boss[];
		foreach(Boss obj in bossObjs){
			Destroy(obj.gameObject);
		}

		ControlEnemy[] enemys = FindObjectsOfType (typeof(ControlEnemy)) as ControlEnemy[];
		foreach(ControlEnemy obj in enemys){
			Destroy(obj.gameObject);
		}

		Darts[] darts = FindObjectsOfType (typeof(Darts)) as Darts[];
		foreach(Darts obj in darts){
			Destroy(obj.gameObject);
		}

		Dart_Enemy[] darts_enemy = FindObjectsOfType (typeof(Dart_Enemy)) as Dart_Enemy[];
		foreach(Dart_Enemy obj in darts_enemy){
			Destroy(obj.gameObject);
		}
	}

	/// <summary>
	/// Hides input only; spawning and existing objects stay, and the pause flag set by ShowDialog
	/// keeps Update from spawning.
	/// </summary>
	public void HideControl(){
		ShowAdmob.Instance.showBanner ();
		if (stateControl == GameContext.CONTROL_JOYSTICK) {
			joystick.SetActive (false);
		} else if (stateControl == GameContext.CONTROL_BUTTON) {
			btnControl.SetActive (false);
		}
		GameContext.isControl = false;
		btnCut.SetActive (false);
		btnThrowDarts.SetActive (false);
		btnPause.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		// Time.time keeps advancing while paused, so the first SpawEnemy check after resuming
		// usually passes at once.
		if(GameContext.isPause){
			return;
		}

		//enemy blue & red
		if(GameContext.Start_Game && !GameContext.Game_Win && isSpawEnemy){
			SpawEnemy();
		}
		
		//manual boss
		if(isSpawBoss && isNeedUpdate){	
			// Both flags are cleared before spawning, so one request yields one boss. Later
			// requests are ignored by Update, though the public SpawBoss methods still work when
			// called directly.
			isSpawBoss = false;
			isNeedUpdate = false;
			// Level 4 gets boss_lv1; every other level gets boss_normal.
			if(GameContext.curLevel == 4){
				SpawBoss();				
			}else{
				SpawBossNormal ();				
			}
		}
	}


	void DestroyAllEnemy(){	
		ControlEnemy[] objs = FindObjectsOfType (typeof(ControlEnemy)) as ControlEnemy[];
		foreach(ControlEnemy obj in objs){
			Destroy (obj.gameObject);
		}
	}
	
	void SetScore() {
		lblScore.text = "Score: " + GameContext.Score;
	}
	
	public void Cut(){
		ControlPlayer.current.Cut ();
		SoundManager.PlaySound (clipCut);
	}

	/// <summary>
	/// hightScore is never refreshed, so once the score passes it, every later gain writes
	/// PlayerPrefs again: with 500 cached, a score of 600 saves 600, then 700 saves 700.
	/// </summary>
	public void AddScore(int score){
		GameContext.Score += score;
		lblScore.text = "Score: " + GameContext.Score;
		
		if (GameContext.Score > hightScore) {
			PlayerPrefs.SetInt (GameContext.strHightScore, GameContext.Score);
		}
	}

	/// <summary>
	/// Reads the shared counter without changing it and acts only on level 2; when the counter
	/// equals exactly 10, the player is sent to MoveToEndGame.
	/// </summary>
	public void AddNumberEnemyBlueDie(){
		if(GameContext.curLevel == 2){
			lblNumberEnemyBlueDie.text = "x"+GameContext.Number_Enemy_Blue_Die;
			if(GameContext.Number_Enemy_Blue_Die == 10){
				player.GetComponent<ControlPlayer>().MoveToEndGame();	
			}
		
		}
	}

	public void ThrowDarts(){
		ControlPlayer.current.ThrowDarts ();
		SoundManager.PlaySound (clipThrowDarts);
	}
	
	public void DisableCut() {
		ControlPlayer.current.DisableCut ();
	}
		
	public void DisableFire() {
		ControlPlayer.current.DisableFire ();
	}
	
	public void SpawEnemy(){
		// The next time is set before the count check, so a tick that spawns nothing still waits a
		// full spawRate.
		if (Time.time > nextTimeSpaw) {
			nextTimeSpaw = Time.time + spawRate;		
			if (ControlEnemy.numberEnemy <= maxEnemy) {					
				
				// Integer Range(1, 4) yields 1, 2 or 3 with equal chance, one value per spawn
				// edge.
				int randomSpawPos = Random.Range (1, 4);
				if (randomSpawPos == 1) {
					// Edge 1 uses marker 2's x with y between markers 2 and 3. Edge 2 uses marker
					// 0's x with y between markers 0 and 1. Edge 3 uses marker 1's y with x
					// between markers 1 and 3. PosEnemy needs at least four entries.
					posSpawEnemy = new Vector3 (PosEnemy [2].transform.position.x, 
                                				Random.Range (PosEnemy [2].transform.position.y, PosEnemy [3].transform.position.y), 0);
				} else if (randomSpawPos == 2) {
					posSpawEnemy = new Vector3 (PosEnemy [0].transform.position.x, 
                            					Random.Range (PosEnemy [0].transform.position.y, PosEnemy [1].transform.position.y), 0);
				} else if (randomSpawPos == 3) {
					posSpawEnemy = new Vector3 (Random.Range (PosEnemy [1].transform.position.x, PosEnemy [3].transform.position.x), 
					                          PosEnemy [1].transform.position.y, 
					                          0);
				}


					// Level 2 spawns only blue enemies.
					if (GameContext.curLevel == 2) {
						Instantiate (enemyBlue, posSpawEnemy, Quaternion.identity);	
						return;
					} else {
						// A roll of 3 spawns a black enemy on level 3 only, so on levels other
						// than 2 and 3 about one tick in three spawns nothing.
						int typeEnemy = Random.Range (1, 4);

		if (typeEnemy == 1) {
			Instantiate (enemyBlue, posSpawEnemy, Quaternion.identity);	
		} else if (typeEnemy == 2) {
			Instantiate (enemyRed, posSpawEnemy, Quaternion.identity);	
		} else if (typeEnemy == 3) {
			if (GameContext.curLevel == 3) {
				Instantiate (enemyBlack, posSpawEnemy, Quaternion.identity);	
			}
						
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Uses the same edge choice as SpawEnemy, with no timer or count limit.
	/// </summary>
	public void SpawBossNormal(){
		int randomSpawPos = Random.Range (1, 4);
		if (randomSpawPos == 1) {
			posSpawEnemy = new Vector3 (PosEnemy [2].transform.position.x, 
			                        Random.Range (PosEnemy [2].transform.position.y, PosEnemy [3].transform.position.y), 0);
		} else if (randomSpawPos == 2) {
			posSpawEnemy = new Vector3 (PosEnemy [0].transform.position.x, 
			                        Random.Range (PosEnemy [0].transform.position.y, PosEnemy [1].transform.position.y), 0);
		} else if (randomSpawPos == 3) {
			posSpawEnemy = new Vector3 (Random.Range (PosEnemy [1].transform.position.x, PosEnemy [3].transform.position.x), 
			                          PosEnemy [1].transform.position.y, 
			                          0);
		}
		Instantiate (boss_normal, posSpawEnemy, Quaternion.identity);	
	}

	public void SpawBoss(){
		int randomSpawPos = Random.Range (1, 4);
		if (randomSpawPos == 1) {
			posSpawEnemy = new Vector3 (PosEnemy [2].transform.position.x, 
                        Random.Range (PosEnemy [2].transform.position.y, PosEnemy [3].transform.position.y), 0);
		} else if (randomSpawPos == 2) {
			posSpawEnemy = new Vector3 (PosEnemy [0].transform.position.x, 
                        Random.Range (PosEnemy [0].transform.position.y, PosEnemy [1].transform.position.y), 0);
		} else if (randomSpawPos == 3) {
			posSpawEnemy = new Vector3 (Random.Range (PosEnemy [1].transform.position.x, PosEnemy [3].transform.position.x), 
			                          PosEnemy [1].transform.position.y, 
			                          0);
		}
		Instantiate (boss_lv1, posSpawEnemy, Quaternion.identity);	
	}

	public void SpawBossSS1(){
		int randomSpawPos = Random.Range (1, 4);
		if (randomSpawPos == 1) {
			posSpawEnemy = new Vector3 (PosEnemy [2].transform.position.x, 
		                        Random.Range (PosEnemy [2].transform.position.y, PosEnemy [3].transform.position.y), 0);
		} else if (randomSpawPos == 2) {
			posSpawEnemy = new Vector3 (PosEnemy [0].transform.position.x, 
		                        Random.Range (PosEnemy [0].transform.position.y, PosEnemy [1].transform.position.y), 0);
		} else if (randomSpawPos == 3) {
			posSpawEnemy = new Vector3 (Random.Range (PosEnemy [1].transform.position.x, PosEnemy [3].transform.position.x), 
			                          PosEnemy [1].transform.position.y, 
			                          0);
		}
		Instantiate (boss_ss1, posSpawEnemy, Quaternion.identity);	
	}

	public void  SpawBoss2(){
		int randomSpawPos = Random.Range (1, 4);
		if (randomSpawPos == 1) {
			posSpawEnemy = new Vector3 (PosEnemy [2].transform.position.x, 
		                        Random.Range (PosEnemy [2].transform.position.y, PosEnemy [3].transform.position.y), 0);
		} else if (randomSpawPos == 2) {
			posSpawEnemy = new Vector3 (PosEnemy [0].transform.position.x, 
		                        Random.Range (PosEnemy [0].transform.position.y, PosEnemy [1].transform.position.y), 0);
		} else if (randomSpawPos == 3) {
			posSpawEnemy = new Vector3 (Random.Range (PosEnemy [1].transform.position.x, PosEnemy [3].transform.position.x), 
			                          PosEnemy [1].transform.position.y, 
			                          0);
		}

		Instantiate(boss_ss2, posSpawEnemy , Quaternion.identity);
	}

	/// <summary>
	/// The one-second wait runs as a coroutine on this object, so it stops if the object is
	/// disabled or destroyed first.
	/// </summary>
	public void SpawBoss3(){
		StartCoroutine (DelaySpawBoss3 ());
	}

	IEnumerator DelaySpawBoss3(){
		yield return new WaitForSeconds (1);
		float posXPlayer = player.transform.position.x;
		// For a grounded player, Range(1, 3) gives 1 or 2, spawning at marker 1's or marker 3's x,
		// level with the player, with moveToPlayer false.
		if (player.GetComponent<ControlPlayer> ().isGround) {
			moveToPlayer = false;
			int randomNumber = Random.Range(1, 3);
			if (randomNumber == 1) {
				posSpawEnemy = new Vector3 (PosEnemy [1].transform.position.x, player.transform.position.y, 0);
				isLeft = true;
			} else if (randomNumber == 2) {
				posSpawEnemy = new Vector3 (PosEnemy [3].transform.position.x, player.transform.position.y, 0);
				isLeft = false;
			}

		} else {

			// For an airborne player, a third choice spawns at a random x on marker 1's y, and
			// moveToPlayer is true in all three cases.
			int randomNumber = Random.Range(1, 4);
			moveToPlayer = true;
			if (randomNumber == 1) {
				posSpawEnemy = new Vector3 (PosEnemy [1].transform.position.x, player.transform.position.y, 0);
				isLeft = true;
			} else if (randomNumber == 2) {
				posSpawEnemy = new Vector3 (PosEnemy [3].transform.position.x, player.transform.position.y, 0);
				isLeft = false;
			} else if (randomNumber == 3) {
				float posX = Random.Range (PosEnemy [1].transform.position.x, PosEnemy [3].transform.position.x);
				posSpawEnemy = new Vector3 (posX, PosEnemy [1].transform.position.y, 0);
				// Example: posX 3 with the player at x 1 gives isLeft true.
				if (posX > posXPlayer) {
					isLeft = true;
				} else {
					isLeft = false;
				}
			}
		}

		// boss_ss3 must carry a Boss3 component, or the next lines throw on a null reference.
		GameObject _boss = Instantiate (boss_ss3, posSpawEnemy, Quaternion.identity) as GameObject;
		Boss3 _boss3 = _boss.GetComponent<Boss3>();

		if (moveToPlayer) {
			_boss3.isMoveToPlayer = true;
		}
		if (isLeft) {
			_boss3.isMoveLeft = true;
		} else {
			_boss3.isMoveLeft = false;
		}

	}

	public void SpawItemBonus(){
		posSpawEnemy = new Vector3 (PosEnemy[2].transform.position.x, 1.9f, 0);
		Instantiate (itemBonusLife, posSpawEnemy, Quaternion.identity);
	}

	/// <summary>
	/// Reaching zero does not end the game; only a hit taken at zero does. Lives 1 becomes 0, then
	/// the next call sets Game_Over and opens the dialog.
	/// </summary>
	public void MinusLife(){
		Handheld.Vibrate ();
		if (GameContext.lifeNumber > 0) {
			GameContext.lifeNumber--;
			liveNumber.text = "" + GameContext.lifeNumber;
		} else {
			GameContext.Game_Over = true;
			print ("Game Over");
			GameManager.current.ShowDialogGameOver();
		}
	}

	/// <summary>
	/// The check allows 16: lives 15 becomes 16, and the next call only shows the max message.
	/// </summary>
	public void AddLife(){
		if(GameContext.lifeNumber <= 15){
			GameContext.lifeNumber ++;
			liveNumber.text = "" + GameContext.lifeNumber;

			Notification.Instance.ShowMessenger ("your life +1");
		}else{
			Notification.Instance.ShowMessenger ("your life is max");
		}
	}
}
