using UnityEngine;

public class ScrollBackground : MonoBehaviour {

	private static ScrollBackground mInstance;
	public static ScrollBackground current {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(ScrollBackground)) as ScrollBackground;
			}
			return mInstance;
		}
	}

	public void ScrollBG(float speed){
		transform.Translate (Vector3.right * speed * Time.deltaTime);
	}
}
