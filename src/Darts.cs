/*
 * Moves a projectile each frame along one axis at speed units per second and freezes it while the
 * game is paused, won or lost. It is destroyed lifeTime seconds after Start, whether or not it was
 * frozen.
 */
using UnityEngine;

public class Darts : MonoBehaviour {

	public int direction = GameContext.DR_LEFT;
	public float speed = 2;
	public float lifeTime = 5;
	public int typeDarts = 0;
	// Use this for initialization
	void Start () { 
		Destroy(gameObject, lifeTime);
		// Each type 2 dart adds one to the shared GameContext.speedDart, which neither Reset nor
		// ResetGame restores.
		if(typeDarts == 2){
			GameContext.speedDart++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GameContext.isPause || GameContext.Game_Win || GameContext.Game_Over) {
			return;
		}
		MoveDarts ();
	}

	private void MoveDarts(){
		// Any other direction value leaves the dart still.
		if (direction == GameContext.DR_LEFT) {
			transform.Translate (Vector3.left * speed * Time.deltaTime);
		} else if (direction == GameContext.DR_RIGHT) {
			transform.Translate (Vector3.right * speed * Time.deltaTime);
		}else if (direction == GameContext.DR_DOWN) {
			transform.Translate (Vector3.down * speed* Time.deltaTime);
		}else if (direction == GameContext.DR_UP) {
			transform.Translate (Vector3.up * speed * Time.deltaTime);
		}
	}
}
