using UnityEngine;

public class SoundManager {

	private static int stateSound;

	public static void SoundConfig(){
		stateSound = PlayerPrefs.GetInt (GameContext.StrSound);
	}

	/// <summary>
	/// Silent only while the last read statesound is SOUND_OFF; unset counts as on.
	/// </summary>
	public static void PlaySound(AudioClip clip){
		if(stateSound != GameContext.SOUND_OFF){
			AudioSource.PlayClipAtPoint (clip, Vector3.zero);
		}
	}
}
