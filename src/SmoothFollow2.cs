using UnityEngine;

public class SmoothFollow2 : MonoBehaviour {

	public Transform target;
	public Vector3 offset;

	private static SmoothFollow2 mInstance;
	public static SmoothFollow2 current {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(SmoothFollow2)) as SmoothFollow2;
			}
			return mInstance;
		}
	}

	void Update () {
		SetNewCameraPoint ();
	}

	public void SetNewCameraOffset(){
		offset = transform.position - target.position;
	}

	public void SetNewCameraPoint(){
		transform.position = target.position + offset;
	}
}
