using UnityEngine;

public class Music : MonoBehaviour {

	public static Music instance;
	private AudioSource audioSource;

	void Awake(){
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	void Start () {
		SetMusic ();
	}

	public void PlayMusic(){
		audioSource.Play ();
	}

	public void PauseMusic(){
		audioSource.Pause ();
	}

	/// <summary>
	/// An unset statemusic counts as on.
	/// </summary>
	public void SetMusic(){
		if(PlayerPrefs.GetInt (GameContext.StrMusic) == GameContext.MUSIC_OFF){
			PauseMusic ();
		}else{
			PlayMusic ();
		}
	}
}
