using UnityEngine;

public class Land : MonoBehaviour {

	public bool isFollowCamera;

	private static Land mInstance;
	public static Land current {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(Land)) as Land;
			}
			return mInstance;
		}
	}

	void Update () {
		if(isFollowCamera){
			transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y, transform.position.z);
		}
	}
}
