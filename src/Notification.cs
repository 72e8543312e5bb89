using UnityEngine;

public class Notification : MonoBehaviour {

	public UILabel lblMessenger;

	private static Notification mInstance;
	public static Notification Instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(Notification)) as Notification;
			}
			return mInstance;
		}
	}

	public void ShowMessenger(string text){
		lblMessenger.text = text;
	}
}
