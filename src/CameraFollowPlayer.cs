using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour {

	public bool followPlayer;

	private static CameraFollowPlayer mInstance;
	public static CameraFollowPlayer current {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(CameraFollowPlayer)) as CameraFollowPlayer;
			}
			return mInstance;
		}
	}

	void Update () {
		if(followPlayer){
			Vector3 posPlayer = ControlPlayer.current.transform.position;
			transform.position = new Vector3(posPlayer.x, posPlayer.y, transform.position.z);
		}
	}
}
