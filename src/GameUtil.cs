/*
 * A lazily created plain singleton of helpers. It reads grid indices from object names of the form
 * "prefix i j", finds objects by such names, opens and closes dialogs with iTween while setting
 * the pause flags, and shows an Android toast.
 */
using UnityEngine;
using System.Collections;

public class GameUtil {
	
	private static GameUtil mInstance;
	
	public static GameUtil Instance(){
		if(mInstance == null){
			mInstance = new GameUtil();
		}
		return mInstance;
	}

	/// <summary>
	/// Example: "map 3 5" gives getI 3 and getJ 5; a name with fewer tokens or a non-numeric token
	/// throws.
	/// </summary>
	public int getI(GameObject obj){
		string[] s = obj.name.Split(' ');
		
		return int.Parse(s[1]);
	}

	public int getJ(GameObject obj){
		string[] s = obj.name.Split(' ');
		
		return int.Parse(s[2]);
	}

	public void ShowDialog(GameObject dialog){
		GameContext.isShowDialog = true;
		GameContext.isPause = true;
		dialog.SetActive (true);
		iTween.ScaleTo(dialog, iTween.Hash("scale",new Vector3(1,1,1), "time", 0.5f, "speed", 3f, "easetype", iTween.EaseType.spring));
		SoundManager.SoundConfig ();
		
	}
	
	/// <summary>
	/// Must be started through a MonoBehaviour's StartCoroutine, since this class is not one. The
	/// dialog is deactivated after 0.1 s, before the 0.5 s shrink finishes, and only then is
	/// isPause cleared.
	/// </summary>
	public IEnumerator HideDialog(GameObject dialog){
		GameContext.isShowDialog = false;
		iTween.ScaleTo(dialog, iTween.Hash("scale",new Vector3(0.5f,0.5f,1), "time", 0.5f, "speed", 4f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.1f);
		dialog.SetActive (false);
		GameContext.isPause = false;
	}
	
	public void ShowToast(string text){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaClass CustClass = new AndroidJavaClass("vn.com.renbedor.ToastUtils")) {
			CustClass.CallStatic("show",currentActivity, text, false);
		}
	}

	public GameObject GetObject(int i, int j){
		return GameObject.Find ("map " + i + " " + j);
	}
	
	public GameObject GetObjectItem(int i, int j){
		return GameObject.Find ("item " + i + " " + j);
	}
}
