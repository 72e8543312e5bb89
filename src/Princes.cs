using UnityEngine;

public class Princes : MonoBehaviour {

	public bool followPlayer;
	private GameObject player;

	public void SetTriggerPlayer(GameObject player){
		this.player = player;
	}

	void Update () {
		if(followPlayer && player != null){
			transform.position = player.transform.position;
		}
	}
}
