/*
 * Opens the in-game pause and game-over dialogs, toggles sound and music with the choice saved to
 * PlayerPrefs, and restarts or leaves the game by resetting GameContext and loading a scene.
 * Dialogs open through GameUtil, which sets the shared pause flag that other scripts check.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	//menu pause
	public GameObject dialogPause;
	public GameObject dialogGameOver;

	public AudioClip clipGameOver;


	private static GameManager mInstance;
	public static GameManager current {
		get {
			if (mInstance == null) {
				//for general gameobject
				mInstance = FindObjectOfType (typeof(GameManager)) as GameManager;
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Toggle phase: 0 means on and 1 means off; SetSetting moves it to 1 when the saved state is
	/// off.
	/// </summary>
	int countSound = 0;
	int countMusic = 0;

	public UISprite spriteSound;
	public UISprite spriteMusic;


	void Update(){

		// GetKey is true on every frame the key is held, but once ShowDialog sets isPause this
		// test fails, so the dialog opens only once.
		if(Input.GetKey(KeyCode.Escape) && GameContext.Start_Game && !GameContext.Game_Over && !GameContext.Game_Win && !GameContext.isPause){
			ShowDialogPause();
		}

	}

	public void ShowDialogPause(){
		ShowAdmob.Instance.ShowInterstitial2 (); 
		GameSceenControl.Instance.HideControl();
		dialogPause.SetActive (true);
		GameUtil.Instance ().ShowDialog (dialogPause);
		SetSetting ();
	}

	public void ShowDialogGameOver(){
		ShowAdmob.Instance.ShowInterstitial2 (); 
		Music.instance.PauseMusic ();
		SoundManager.PlaySound (clipGameOver);
		dialogGameOver.SetActive (true);
		GameSceenControl.Instance.HideControl();
		GameUtil.Instance ().ShowDialog (dialogGameOver);
	}
	
	public void HideDialogPause(){
		GameSceenControl.Instance.EnableControl ();
		StartCoroutine(GameUtil.Instance ().HideDialog (dialogPause));
	}

	/// <summary>
	/// Example: from 0, a press gives 1 and saves SOUND_OFF; the next press gives 2, saves SOUND_ON
	/// and wraps to 0.
	/// </summary>
	public void ChangeSound(){
		countSound ++;
		if (countSound == 1) {
			spriteSound.spriteName = "bt_sound_off";
			PlayerPrefs.SetInt (GameContext.StrSound, GameContext.SOUND_OFF);
		} else if (countSound == 2) {
			spriteSound.spriteName = "bt_sound_on";
			PlayerPrefs.SetInt (GameContext.StrSound, GameContext.SOUND_ON);
			countSound = 0;
		}
	    SoundManager.SoundConfig ();
	}

	public void ChangeMusic(){
		countMusic++;
		if (countMusic == 1) {
			spriteMusic.spriteName = "bt_music_off";
			PlayerPrefs.SetInt (GameContext.StrMusic, GameContext.MUSIC_OFF);
			Music.instance.SetMusic();
		} else if (countMusic == 2) {
			spriteMusic.spriteName = "bt_music_on";
			PlayerPrefs.SetInt (GameContext.StrMusic, GameContext.MUSIC_ON);
			countMusic = 0;
			Music.instance.SetMusic();
		}
		SoundManager.SoundConfig ();
	}

	/// <summary>
	/// Only switches sprites and counters to the off state; a saved on state or an unsaved key
	/// leaves them as they are.
	/// </summary>
	public void SetSetting(){
		int soundState = PlayerPrefs.GetInt (GameContext.StrSound);
		int musicState = PlayerPrefs.GetInt (GameContext.StrMusic);
		if (musicState == GameContext.MUSIC_OFF) {
			spriteMusic.spriteName = "bt_music_off";
			countMusic = 1;
		} 
		if (soundState == GameContext.SOUND_OFF) {
			spriteSound.spriteName = "bt_sound_off";
			countSound = 1;
		}
	}

	/// <summary>
	/// GameContext.Reset clears isPause itself, so the pause flag does not rely on the HideDialog
	/// coroutine finishing before the scene changes.
	/// </summary>
	public void Replay(){
		HideDialogPause ();
		GameContext.Reset ();
		GameContext.ResetGame ();
		Application.LoadLevel ("Game");
	}

	public void ExitGameScreen(){
		HideDialogPause ();

		GameContext.ResetGame ();
		GameContext.Reset ();

		Application.LoadLevel ("Home");
		ShowAdmob.Instance.showBanner ();
	}
}
