/*
 * Destroys its own game object whenever DestroyObj is invoked.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	
	public void DestroyObj () {
		Destroy (gameObject);
	}
}
