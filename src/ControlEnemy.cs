using UnityEngine;

public class ControlEnemy : MonoBehaviour {

	/// <summary>
	/// The number of living enemies; GameSceenControl spawns only while it is at most the cap.
	/// </summary>
	public static int numberEnemy;
	//1 blue, 2 red, 3 black
	public int typeEnemy;

	void Start () {
		numberEnemy++;
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.GetComponent<Darts>() == null){
			return;
		}
		numberEnemy--;
		GameSceenControl.Instance.AddScore(GameContext.Score_Normal_Enemy);
		if(typeEnemy == 1){
			GameSceenControl.Instance.AddNumberEnemyBlueDie();
			GameContext.Number_Enemy_Blue_Die++;
		}else if(typeEnemy == 2){
			GameContext.Number_Enemy_Red_Die++;
		}
		Destroy(gameObject);
	}
}
