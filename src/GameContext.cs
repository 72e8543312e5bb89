/*
 * Holds game-wide state in static fields that outlive scene loads: round flags, score, lives,
 * level and kill counters. It also holds constants for directions, setting values and PlayerPrefs
 * keys. Reset clears per-round flags and counters, and ResetGame restores per-run progress;
 * GameManager calls both before loading a scene.
 */
using UnityEngine;

public class GameContext : MonoBehaviour {

	public static bool Game_Over;
	public static bool Game_Win;
	public static bool Start_Game;

	public static float speedDarts = 1.5f;
	public static int lifeNumber = 10;
	public static int curLevel = -1;
	public static int Score;
	public static string strHightScore = "hightscore";
	public static int Score_Normal_Enemy = 100;
	public static int Number_Enemy_Red_Die;
	/// <summary>
	/// Starts at 1 rather than 0, and Reset sets it back to 1.
	/// </summary>
	public static int Number_Enemy_Blue_Die = 1;
	public static int Number_Boss_Normal_Die = 0;
	public static int healthBossCuoi = 5;
	public static bool isShowDialog;
	public static bool isPause;
	public static int bossNumber = 1;
	public static bool isControl = true;
	public static bool needSpawItemBonus = true;
	public static bool isNiemChu;
	public static float Time_NiemChu = 15;

	/// <summary>
	/// Direction and corner codes share the values 1 to 4, so a stored 1 matches both DR_LEFT and
	/// DR_CORNER1.
	/// </summary>
	public const int DR_LEFT = 1;
	public const int DR_RIGHT = 2;
	public const int DR_DOWN = 3;	
	public const int DR_UP = 4;
	
	public const int DR_CORNER1 = 1;
	public const int DR_CORNER2 = 2;
	public const int DR_CORNER3 = 3;	
	public const int DR_CORNER4 = 4;
	
	public const int SOUND_ON = 1;
	public const int SOUND_OFF = 2;
	public const int MUSIC_ON = 1;
	public const int MUSIC_OFF = 2;
	public const int CONTROL_JOYSTICK = 1;
	public const int CONTROL_BUTTON = 2;
	public const int MODE_EASY = 1;
	public const int MODE_NORMAL = 2;
	public const int MODE_HARD = 3;
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a key never saved, and 0 equals none of the setting values
	/// above.
	/// </summary>
	public const string StrSound = "statesound";
	public const string StrMusic = "statemusic";
	public const string StrControl = "statecontrol";
	public const string StrLevelMode = "statelevel";

	//admob
	public const int ADMOB_GOOGLE = 1;
	public const int ADMOB_STARTAPP = 2;
	public static int typeAdmob = ADMOB_GOOGLE;

	public static float runSpeedPlayer = 8f;
	public static float speedDart = 5f;

	
	
	public static void Reset(){
		Game_Win = false;
		Game_Over = false;
		Number_Enemy_Red_Die = 0;
		Number_Enemy_Blue_Die = 1;
		Number_Boss_Normal_Die = 0;
		Start_Game = false;
		ControlEnemy.numberEnemy = 0;
		isPause = false;
		isShowDialog = false;
		needSpawItemBonus = true;
	}

	/// <summary>
	/// Touches only fields that Reset leaves alone, so the two may be called in either order.
	/// </summary>
	public static void ResetGame(){
		Score = 0;
		lifeNumber = 10;
		curLevel = -1;
		bossNumber = 1;
	}
}
