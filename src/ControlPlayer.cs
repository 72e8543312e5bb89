/*
 * Runs the player character. Update first checks whether the player is grounded. It then runs the
 * scripted sequences for each level. Next it merges on-screen button, arrow-key and EasyJoystick
 * input into a horizontal speed, a jump velocity and a set of shared flags. Finally it moves the
 * CharacterController2D with damped horizontal speed and gravity. The movement methods read those
 * flags (isLeft, isRight, isUp, isSitdown, isTriggerTree, isFire, isCut) to choose the Animator's
 * StatePlayer and Direction floats. The controller's trigger callbacks change health, climbing and
 * water state. On level 4 they also start a chain of iTween moves whose oncomplete callbacks hand
 * off to per-frame flags, and SpawBossNow finally restores control. The static health value (1 to
 * 3) picks the dart prefab and the Animator's "Player" integer, and Awake never resets it.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class ControlPlayer : MonoBehaviour {
	/// <summary>
	/// Values written to the Animator float "StatePlayer". The "Direction" float picks a variant
	/// within a state. When standing, 1 is plain, 2 is throwing, 3 is cutting and 4 is the NiemChu
	/// pose. When climbing, 1 is idle, 2 is moving, 3 is throwing and 4 is cutting.
	/// </summary>
	public const int STATE_STANDAR = 1;
	public const int STATE_FLY = 2;
	public const int STATE_SITDOWN = 3;
	public const int STATE_CLIMP = 4;
	public const int STATE_JUMP = 5;
	public const int STATE_RUN = 6;
	
	
	private enum StatePlayer{
		standar=STATE_STANDAR,
		fly= STATE_FLY,
		sitdow=STATE_SITDOWN,
		climp=STATE_CLIMP,
		jump=STATE_JUMP
	}
	
	[HideInInspector]
	private float normalizedHorizontalSpeed;
	private CharacterController2D _controller;
	private Animator _animator;
	/// <summary>
	/// Carried from frame to frame. The end of Update overwrites it with _controller.velocity, so
	/// collisions feed back into the next frame.
	/// </summary>
	private Vector3 _velocity;
	private Rigidbody2D rigid2d;
	private RaycastHit2D hit;
	
	public GameObject posWeapons_sitdown;
	public GameObject darts;
	public GameObject dartsExtra;
	
	/// <summary>
	/// Rate limit for ThrowDarts. After each dart, nextFire = Time.time + fireRate. For example,
	/// with fireRate 0.5 at t = 10, the next dart can spawn after t = 10.5.
	/// </summary>
	public float fireRate;
	public float cutRate;
	private float nextFire;
	/// <summary>
	/// Cut clears isFire and ThrowDarts clears isCut. While isCut is set, darts, booms and blades
	/// do no damage, and touching the princes object starts the level 4 sequence.
	/// </summary>
	public bool isFire;
	public bool isCut;
	/// <summary>
	/// True while the joystick is held. It stops the key and button paths from calling PlayerIdle,
	/// which would zero the joystick's horizontal speed every frame.
	/// </summary>
	private bool isJoystick;
	
	public GameObject voitho;
	public GameObject topGround;
	public Transform lastPos;
	
	private bool standInMapBoss;
	/// <summary>
	/// 1 is the base form, while 2 and 3 are powered forms. A hit at 1 costs a life instead of
	/// lowering health.
	/// </summary>
	public static int health=1;
	/// <summary>
	/// Set by input to one of GameContext's DR_ values. Each new dart reads it when spawned.
	/// </summary>
	public static int directionDart=GameContext.DR_RIGHT;
	/// <summary>
	/// The jump launch speed is sqrt(2 * jumpHeight * -gravity). With 3 and -25 this is sqrt(150),
	/// about 12.25 units per second.
	/// </summary>
	public  float gravity = -25f;
	public float runSpeed = 8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	public float jumpHeight = 3f;
	
	/// <summary>
	/// Captured in Start. They are restored when the player leaves the boxmapboss trigger, because
	/// the level 4 flight changes runSpeed, gravity and jumpHeight.
	/// </summary>
	private float saveRunSpeed;
	private float saveJumpHeight;
	private float saveGravity;
	
	private Camera _mainCamera;
	private bool buttonControl;
	
	//sound
	public AudioClip clipNiemChu;
	public Transform posStair1;
	public Transform posStair2;
	public Transform posStair3;
	
	#region singleton
	private static ControlPlayer mInstance;
	/// <summary>
	/// Found with FindObjectOfType on first access and cached after that. It returns null if no
	/// ControlPlayer exists in the scene.
	/// </summary>
	public static ControlPlayer current
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ControlPlayer)) as ControlPlayer;
			}
			return mInstance;
		}
	}
	#endregion

	/// <summary>
	/// Hooks the controller's events and sets the "Player" integer to match health. A value of 1
	/// leaves the Animator's own default in place.
	/// </summary>
	void Awake()
	{
		_animator = GetComponent<Animator>();
		_controller = GetComponent<CharacterController2D>();
		rigid2d = GetComponent<Rigidbody2D>();
		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
		if(health == 2){
			_animator.SetInteger("Player",2);
		}else if(health ==3){
			_animator.SetInteger("Player",3);
		}
		_mainCamera = Camera.main;
		GameContext.isControl = true;
	}
	
	/// <summary>
	/// Tweens only the y position, linearly, to posY over the given time, showing the jump pose.
	/// OnCompleteMoveToGround runs when the tween ends.
	/// </summary>
	public void MoveToGround(float posY, float time){
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(transform.position.x,posY,transform.position.z),
											"time",time,
											"easetype",iTween.EaseType.linear,
											"oncomplete","OnCompleteMoveToGround",
											"oncompletetarget",gameObject));
		_animator.SetFloat("StatePlayer",STATE_JUMP);
		_animator.SetFloat("Direction",2);
	}

	/// <summary>
	/// Makes sure the boss-approach tween in MoveToPositionSpawBoss starts only once.
	/// </summary>
	private bool doOne = true;
	public bool isGround=true;
	/// <summary>
	/// Length of the downward ground raycast in Update.
	/// </summary>
	private float valueGround = 0.5f;
	
	private GameObject princes;
	public Vector3 firstPrinces;
	private bool jumpWithPrinces;
	private bool flyWithPrinces;
	private bool onMapBoss;
	public Transform posLosePrinces;
	public GameObject enemyFly;
	private bool isTriggerTree;
	public bool isTriggerWater;
	private bool triggerPrinces;
	private Animator animPrinces;
	private GameObject objTriggerExit;
	public bool isSitdown;
	private bool isUp;
	private bool isLeft;
	private bool isRight;
	public LayerMask mask;
	private bool isJump;
	public bool onGround;
	private float nextTimeRayCastHit;
	private bool onStair;
	private bool btnMoveUp;
	private bool btnMoveDown;
	private bool btnMoveLeft;
	private bool btnMoveRight;
	
	// Use this for initialization
	void Start () {
		// Baselines that are restored after the level 4 flight.
		saveRunSpeed = runSpeed;
		saveJumpHeight = jumpHeight;
		saveGravity = gravity;
		
		// For levels 1 to 4 play starts at once. On level 0 the hero drops in first, and
		// OnCompleteMoveToGround sets Start_Game.
		if(GameContext.curLevel == 2 || GameContext.curLevel == 3 || GameContext.curLevel == 4 || GameContext.curLevel == 1){
			GameContext.Start_Game = true;
		}else if(GameContext.curLevel == 0){
			MoveToGround(topGround.transform.position.y, 1f);
		}
		
		// With the statecontrol preference set to buttons, keyboard idle handling stops
		// overriding the on-screen buttons.
		if(PlayerPrefs.GetInt(GameContext.StrControl) == GameContext.CONTROL_BUTTON){
			buttonControl = true;
		}
	}
	
	/// <summary>
	/// If the game was already won during the drop, it goes straight into the end-of-game run
	/// instead of enabling control.
	/// </summary>
	private void OnCompleteMoveToGround(){
		if(!GameContext.Game_Win){
			GameContext.Start_Game = true;
			GameSceenControl.Instance.EnableControl();
			_animator.SetFloat("StatePlayer",STATE_STANDAR);
			_animator.SetFloat("Direction",1);
			
			Music.instance.SetMusic();
		}else{
			MoveToEndGame();
		}
	}
	
	/// <summary>
	/// Clears the direction flags and marks the game as won. It flips to the positive-x scale that
	/// MoveLeft uses. When the ground raycast hit, it runs for 2 s to 4.6 units left of the camera
	/// centre and then calls EndGame; in the air it calls EndGame at once.
	/// </summary>
	public void MoveToEndGame(){
		isLeft=false;
		isRight=false;
		isUp=false;
		isSitdown=false;
		
		GameContext.Game_Win = true;
		ShowAdmob.Instance.ShowInterstitial2();
		if(transform.localScale.x < 0f){
				transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
		}
		GameSceenControl.Instance.DisableControl();
		_animator.SetFloat("StatePlayer",STATE_RUN);
		_animator.SetFloat("Direction",1);
		if(isGround){
			_animator.SetFloat("StatePlayer",STATE_RUN);
			_animator.SetFloat("Direction",1);
			Vector3 posJump = new Vector3(Camera.main.transform.position.x - 4.6f,transform.position.y,transform.position.z);
			iTween.MoveTo(gameObject, iTween.Hash("position", posJump, 
												"time", 2f,
												"easetype", iTween.EaseType.linear,
												"oncomplete","EndGame",
												"oncompletetarget",gameObject));
		}else{
			EndGame();
		}
	}
	
	/// <summary>
	/// Sets jumpHeight to 4 and flips to the negative-x scale that MoveRight uses. It then tweens
	/// over 2 s to x = -0.8, and JumpToEndGame sets the flag that Update polls on level 4.
	/// </summary>
	private void MoveToPosJump(){
		jumpHeight = 4f;
		if(_controller.isGrounded){
			
			_animator.SetFloat("StatePlayer",STATE_RUN);
			_animator.SetFloat("Direction",1);
		}
		SmoothFollow2.current.SetNewCameraOffset();
		if(transform.localScale.x > 0f){
				transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-0.8f,transform.position.y,transform.position.z), 
											"time", 2f,
											"easetype", iTween.EaseType.linear,
											"oncomplete","JumpToEndGame",
											"oncompletetarget",gameObject));
	}
	
	public void JumpToEndGame(){
		print ("jump with princes");
		jumpWithPrinces=true;
	}
	
	/// <summary>
	/// Polled each frame while jumpWithPrinces is set, but it acts only on grounded frames. Below
	/// topGround it jumps straight up again. Once above topGround it clears the flag, makes the
	/// princes follow, turns around and tweens for 4 s to lastPos x, and then calls FlyNow.
	/// </summary>
	private void JumpWithPrinces(){
		if(isTriggerTree){
			isTriggerTree=false;
		}
		if(_controller.isGrounded){
			
			if(transform.position.y < topGround.transform.position.y){
					_animator.SetFloat("StatePlayer",STATE_JUMP);
					_animator.SetFloat("Direction",1);
					normalizedHorizontalSpeed = 0;
					// With jumpHeight 4 and gravity -25 this is sqrt(200), about 14.1.
					_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
				animPrinces.Play(Animator.StringToHash("Idle"));
			}else{
				animPrinces.Play(Animator.StringToHash("move"));
				princes.GetComponent<Princes>().followPlayer = true;
				_animator.SetFloat("StatePlayer",STATE_RUN);
				_animator.SetFloat("Direction",1);
				transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
				Vector3 posJump = new Vector3(lastPos.position.x,transform.position.y,transform.position.z);
				iTween.MoveTo(gameObject, iTween.Hash("position", posJump, 
													"time", 4f,
													"easetype", iTween.EaseType.linear,
													"oncomplete","FlyNow",
													"oncompletetarget",gameObject));
				jumpWithPrinces=false;
			}
		}
	}
	/// <summary>
	/// Swaps the camera from SmoothFollow2 to CameraFollowPlayer and starts the per-frame flight in
	/// Update.
	/// </summary>
	private void FlyNow(){
		flyWithPrinces = true;
		_mainCamera.GetComponent<CameraFollowPlayer>().enabled = true;
		_mainCamera.GetComponent<SmoothFollow2>().enabled = false;
	}
	/// <summary>
	/// Each grounded frame it relaunches with weak gravity. With jumpHeight 8 and gravity -2 the
	/// launch speed is sqrt(32), about 5.66 upward, and the horizontal target is -1 * 6 to the
	/// left. This repeats until leaving boxmapboss clears flyWithPrinces and restores the saved
	/// values.
	/// </summary>
	private void FlyWithPrinces(){
		if(_controller.isGrounded){
			jumpHeight=8f;
			runSpeed = 6f;
			gravity = -2f;
			CameraFollowPlayer.current.followPlayer = true;
			_animator.SetFloat("StatePlayer",STATE_FLY);
			_animator.SetFloat("Direction",1);
			animPrinces.Play(Animator.StringToHash("Idle"));
			normalizedHorizontalSpeed = -1f;
			_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
		}
	}
	
	/// <summary>
	/// Runs while onMapBoss is set and acts only on grounded frames. The first such frame
	/// re-enables the princes collider, moves the princes object to layer 0 and tweens for 6 s to
	/// posLosePrinces x. SpawBossNow then clears onMapBoss and re-enables control.
	/// </summary>
	private void MoveToPositionSpawBoss(){
		if(_controller.isGrounded){
			if(doOne){
			princes.GetComponent<BoxCollider2D>().enabled = true;
				animPrinces.Play(Animator.StringToHash("move"));
				princes.layer = 0;
				_animator.SetFloat("StatePlayer",STATE_RUN);
				_animator.SetFloat("Direction",1);
				// Stops MoveLeft and MoveRight from calling GopUpStair from now on.
				standInMapBoss = true;
				doOne = false;
				iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(posLosePrinces.position.x,transform.position.y,transform.position.z), 
													"time", 6f,
													"easetype", iTween.EaseType.linear,
													"oncomplete","SpawBossNow",
													"oncompletetarget",gameObject));
			}
			// Once past x = -63, it clears triggerPrinces, which lets PlayerIdle run again, and
			// activates enemyFly if one is assigned.
			if(transform.position.x < -63){
				triggerPrinces = false;
				if(enemyFly){
					enemyFly.SetActive(true);
				}
			}
		}
	}
	private void SpawBossNow(){
		onMapBoss = false;
		GameSceenControl.Instance.EnableControl();
	}
	
	/// <summary>
	/// Resets GameContext and picks the next scene from curLevel: 0 or 1 loads MapLv2, 2 loads
	/// MapLv3, and 4 loads MapLv1.
	/// </summary>
	private void EndGame(){
		GameContext.Reset();
		if(GameContext.curLevel == 1 || GameContext.curLevel == 0){
			Application.LoadLevel("MapLv2");
		}else if(GameContext.curLevel == 2){
			Application.LoadLevel("MapLv3");
		}else if(GameContext.curLevel == 4){
			Application.LoadLevel("MapLv1");
			GameContext.Reset();
		}
		print ("end game, load next level");
	}
	#region Event Listeners

	void onControllerCollider( RaycastHit2D hit )
	{
		// bail out on plain old ground hits cause they arent very interesting
		if( hit.normal.y == 1f )
			return;
	}

	/// <summary>
	/// Each tag is tested separately. A Tree only starts climbing when the player is airborne and
	/// not pressing left or right; OnTriggerStay2D can set it later.
	/// </summary>
	void onTriggerEnterEvent( Collider2D col )
	{
		if(col.gameObject.tag == "powerup_player"){
			Destroy(col.gameObject);
			UpdatePlayer();
		}
		if(col.gameObject.tag == "bonuslife"){
			print ("trigger item bonus");
			EatItemPowerUp();
			Destroy(col.gameObject);
		}
		if(col.gameObject.tag == "Tree"){
			if(!isGround && !isLeft && !isRight){
				isTriggerTree = true;
			}else{
				isTriggerTree = false;
			}
		}else if(col.gameObject.tag == "Water"){
			isTriggerWater = true;
		}
		// Enemy darts and booms are destroyed on contact unless the game is won. They cost health
		// only when the player is not cutting and NiemChu is not active.
		if(col.gameObject.tag == "DartEnemy" || col.gameObject.tag == "boom"){
			if(!GameContext.Game_Win){
				Destroy(col.gameObject);
				if(!isCut && !GameContext.isNiemChu){
					MinusHealthPlayer();
				}
			}
		}
		if(col.gameObject.tag == "blade_enemy"){
			if(!isCut && !GameContext.isPause){
				MinusHealthPlayer();
			}
		}
		// The princes object is remembered on any touch. The level 4 sequence starts only if isCut
		// is set: input is disabled, the princes collider is switched off and the player tweens
		// away.
		if(col.gameObject.tag == "Princes"){
			princes = col.gameObject;
			animPrinces = princes.GetComponent<Animator>();
			if(isCut){
				isLeft=false;
				isRight=false;
				isUp=false;
				isSitdown=false;
				isJoystick=false;
				GameSceenControl.Instance.DisableControl();
				princes.GetComponent<BoxCollider2D>().enabled = false;
				triggerPrinces = true;
				col.gameObject.GetComponent<Princes>().SetTriggerPlayer(gameObject);
				MoveToPosJump();
				firstPrinces = princes.transform.localPosition;
			}
		}
		if(col.gameObject.tag == "niemchu"){
			NiemChu();
			Destroy(col.gameObject);
		}
	}

	void onTriggerExitEvent( Collider2D col )
	{
		// Tree and Water are checked in the same if/else-if chain, so a collider counts for only
		// one of them.
		objTriggerExit = col.gameObject;
		if(objTriggerExit.tag == "Tree"){
			isTriggerTree = false;
		}else if(objTriggerExit.tag == "Water"){
			isTriggerWater = false;
			voitho.SetActive(false);
		}
		
		// Leaving a stair moves it to layer 11 if the controller was moving down and to layer 9
		// otherwise. This changes which rays or collisions the stair takes part in.
		if(col.gameObject.tag == "stair"){
			if(_controller.isMovingDown){
				col.gameObject.layer = 11;
			}else{
				col.gameObject.layer = 9;	
			}
		}
		
		// End of the level 4 flight. It restores the saved movement values, clears isCut, hands
		// the camera back to SmoothFollow2 and starts the boss approach.
		if(col.gameObject.tag == "boxmapboss"){
			print ("trigger map boss");
			runSpeed = saveRunSpeed;
			gravity = saveGravity;
			jumpHeight = saveJumpHeight;
			flyWithPrinces = false;
			isCut = false;
			_mainCamera.GetComponent<SmoothFollow2>().enabled = true;
			SmoothFollow2.current.SetNewCameraPoint();
			_mainCamera.GetComponent<CameraFollowPlayer>().enabled = false;
			Land.current.isFollowCamera = true;
			onMapBoss = true;
		}
	}
	
	#endregion
	
	private void FixedUpdate(){
	
	}

	/// <summary>
	/// The order matters. It checks grounding, runs the level checks and ground ray, reads buttons
	/// and then keys, damps the velocity, adds gravity, moves, and reads the velocity back.
	/// </summary>
	void Update()
	{
		if(!GameContext.Start_Game || GameContext.isPause || GameContext.isNiemChu)
			return;
		
		if( _controller.isGrounded)
		{
			// Zeroing the vertical speed while grounded stops gravity from building up between
			// frames.
			_velocity.y = 0f;
			onGround = true;
		}else{
			onGround = false;
		}
		
		
		// Level 3 is won by standing on the ground above topGround. On every other level, passing
		// x = -80 flags the boss spawn.
		if(GameContext.curLevel == 3){
			if(transform.position.y > topGround.transform.position.y && _controller.isGrounded){
				GameContext.Game_Win = true;
				NextLevel();
			}
		}else{
			if(transform.position.x < -80){
				GameSceenControl.Instance.isSpawBoss = true;
			}
		}
		
		if(GameContext.curLevel == 4){
			if(jumpWithPrinces){
				JumpWithPrinces();
			}
			if(flyWithPrinces){
				FlyWithPrinces();
			}
			if(onMapBoss){
				MoveToPositionSpawBoss();
			}
		}
		// The ground ray is cast at most every 0.2 s, so isGround can lag behind
		// _controller.isGrounded by up to that long.
		if(Time.time > nextTimeRayCastHit){
				nextTimeRayCastHit = Time.time + 0.2f;
				hit= Physics2D.Raycast(transform.position,-Vector2.up,valueGround,mask);
				isGround = hit;
			}
		MoveByButton();
		MoveByKey();
		
		float smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// Lerp step at 60 fps: on the ground t = 20/60, so the speed moves from 0 toward 8 by
		// about 2.67 in the first frame. In the air t = 5/60, which gives about 0.67.
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );
		
		// apply gravity before moving
			_velocity.y += gravity * Time.deltaTime;
			
		if(Input.GetKey(KeyCode.DownArrow)){
			MoveDown();
		}
		
		// While climbing or sitting the controller does not move. Climbing moves by
		// transform.Translate in MoveLeft, MoveRight, Jump and MoveDown instead.
		if(!isTriggerTree && !isSitdown){
			_controller.move( _velocity * Time.deltaTime );
		}
		_velocity = _controller.velocity;
	}
	
	/// <summary>
	/// Right wins over left. With neither arrow held, PlayerIdle zeroes the speed unless the
	/// joystick, a scripted sequence, the button scheme or NiemChu is active.
	/// </summary>
	private void MoveByKey(){
		if(Input.GetKey(KeyCode.RightArrow))
		{
			MoveRight();
		}
		else if( Input.GetKey( KeyCode.LeftArrow ) )
		{
			MoveLeft();
		}
		else if(!isJoystick && !jumpWithPrinces && !triggerPrinces && !onMapBoss && !buttonControl && !GameContext.isNiemChu){
			PlayerIdle();
		}
		
		// isJump stays set while Up is held or the on-screen up button is down. Jump is called
		// each frame, but it launches only from the ground.
		if(Input.GetKey(KeyCode.UpArrow)){
			isJump = true;
		}
		
		if(isJump){
			Jump();
		}
		
		if(Input.GetKeyUp(KeyCode.LeftArrow)){
			isLeft = false;
		}
		
		if(Input.GetKeyUp(KeyCode.RightArrow)){
			isRight = false;
		}
		
		if(Input.GetKeyUp(KeyCode.UpArrow)){
			isUp = false;
			isJump = false;
		}
		
		if(Input.GetKeyUp(KeyCode.DownArrow)){
			isSitdown = false;
			if(isTriggerWater){
				voitho.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The up button does not jump here. ButtonMoveUp sets isJump, and MoveByKey reads it in the
	/// same frame.
	/// </summary>
	private void MoveByButton(){
		if(btnMoveRight){
			MoveRight();
		}
		else if(btnMoveLeft){
			MoveLeft();
		}
		else if(!isJoystick && !jumpWithPrinces && !triggerPrinces && !onMapBoss && !GameContext.isNiemChu){
			PlayerIdle();
		}
		if(btnMoveUp){
			isSitdown = false;
			if(isTriggerWater){
				voitho.SetActive(false);
			}
		}
		if(btnMoveDown){
			MoveDown();
		}
	}
	
	/// <summary>
	/// Only level 3 loads MapLv4; any other level just disables control.
	/// </summary>
	private void NextLevel(){
		print ("load level 4");
		GameSceenControl.Instance.DisableControl();
		if(GameContext.curLevel == 3){
			GameContext.Reset();
			Application.LoadLevel("MapLv4");
		}
		
	}
	
	/// <summary>
	/// Zeroes the speed and picks a pose from the tree, ground and attack flags. Off a tree it sets
	/// the stand pose only when grounded and not attacking, so jump and fly poses remain in the
	/// air.
	/// </summary>
	private void PlayerIdle(){
		normalizedHorizontalSpeed = 0;
		if(!GameContext.Game_Win){
				if(isTriggerTree){
					if(isGround){
						if(!isFire && !isCut){
								_animator.SetFloat("StatePlayer",STATE_STANDAR);
								_animator.SetFloat("Direction",1);
							
						}else if(isFire){
								_animator.SetFloat("StatePlayer",STATE_STANDAR);
								_animator.SetFloat("Direction",2);
						}else if(isCut){
							_animator.SetFloat("StatePlayer",STATE_STANDAR);
							_animator.SetFloat("Direction",3);
						}
					}else{
						if(!isFire && !isCut){
							
								_animator.SetFloat("StatePlayer",STATE_CLIMP);
								_animator.SetFloat("Direction",1);
							
							
						}else if(isFire){
							
								_animator.SetFloat("StatePlayer",STATE_CLIMP);
								_animator.SetFloat("Direction",3);
							
						}else if(isCut){
								_animator.SetFloat("StatePlayer",STATE_CLIMP);
								_animator.SetFloat("Direction",4);
						}
					}
					
				}else{
					if(_controller.isGrounded && !isFire && !isCut){
						_animator.SetFloat("StatePlayer",STATE_STANDAR);
						_animator.SetFloat("Direction",1);
					}
				}
			}
	}
	
	/// <summary>
	/// On level 4 before the boss map it adjusts runSpeed for stairs. Levels 2 and 3 scroll the
	/// background by +3. At x = -118 or less the horizontal speed is 0, which stops leftward
	/// motion.
	/// </summary>
	public void MoveLeft(){
		if(GameContext.curLevel == 4 && !standInMapBoss){
			GopUpStair();
		}
		if(GameContext.curLevel == 2 || GameContext.curLevel == 3){
			ScrollBackground.current.ScrollBG(3f);
		}
		
		//move trong map
		if(transform.position.x > -118){
			normalizedHorizontalSpeed = -1;
		}else{
			normalizedHorizontalSpeed = 0f;
			
		}
		
		isLeft=true;
		directionDart = GameContext.DR_LEFT;
		// A negative x scale is the right-facing state, so it is flipped to positive here.
		if(transform.localScale.x < 0f){
				transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
		}
		
		if(!isTriggerTree){
				if(isGround){
					_animator.SetFloat("StatePlayer",STATE_RUN);
					if(!isFire && !isCut){
						_animator.SetFloat("Direction",1);
					}
				}else{
					if(_controller.isGrounded){
						_animator.SetFloat("StatePlayer",STATE_RUN);
						if(!isFire && !isCut){
								_animator.SetFloat("Direction",1);
							}
					}else{
							if(!isCut&& !isFire){
								_animator.SetFloat("StatePlayer",STATE_FLY);
								_animator.SetFloat("Direction",1);
							}
					}
				}
			}else{
					_animator.SetFloat("StatePlayer",STATE_CLIMP);
					_animator.SetFloat("Direction",2);
				//leo cay qua trai
			
				transform.Translate(Vector2.left * runSpeed * Time.deltaTime);
			}
	}
	
	/// <summary>
	/// Mirrors MoveLeft without a map boundary, scrolling by -3 and flipping to a negative x scale.
	/// </summary>
	public void MoveRight(){
		if(GameContext.curLevel == 4 && !standInMapBoss){
			GopUpStair();
		}else if(GameContext.curLevel == 2 || GameContext.curLevel == 3){
			ScrollBackground.current.ScrollBG(-3f);
		}
		normalizedHorizontalSpeed = 1;
		isRight=true;
		directionDart = GameContext.DR_RIGHT;
		if(transform.localScale.x > 0f){
				transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
		}
		if(!isTriggerTree){
			if(isGround){
					_animator.SetFloat("StatePlayer",STATE_RUN);
					if(!isFire && !isCut){
							_animator.SetFloat("Direction",1);
						}
			}else{
				if(_controller.isGrounded){
						_animator.SetFloat("StatePlayer",STATE_RUN);
						if(!isFire && !isCut){
								_animator.SetFloat("Direction",1);
							}
				}else{
						_animator.SetFloat("StatePlayer",STATE_FLY);
						if(!isCut&& !isFire){
								_animator.SetFloat("Direction",1);
							}
				}
			}
		}else{
				_animator.SetFloat("StatePlayer",STATE_CLIMP);
				_animator.SetFloat("Direction",2);
			transform.Translate(Vector2.right * runSpeed * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Sets runSpeed to 1 while moving down, 10 on an up slope and 3 otherwise. onStair is true in
	/// the first two cases, and Jump ignores the ground while it is set.
	/// </summary>
	private void GopUpStair(){
		if(_controller.isMovingDown){
			runSpeed = 1f;
			onStair = true;
		}else if(_controller._isGoingUpSlope){
			runSpeed = 10f;
			onStair = true;
		}else{
			runSpeed = 3f;
			onStair = false;
		}
	}
	
	/// <summary>
	/// Aims darts upward unless the player is moving sideways at launch. Because isUp is set first,
	/// the test below reduces to isLeft or isRight. Climbing moves up 3 units per second.
	/// </summary>
	public void Jump(){
		directionDart = GameContext.DR_UP;
		isUp = true;
		if(isTriggerTree){
				_animator.SetFloat("StatePlayer",STATE_CLIMP);
				_animator.SetFloat("Direction",2);
			transform.Translate(Vector3.up * 3f * Time.deltaTime);
		}else if( _controller.isGrounded && !onStair)
		{
			
			_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
			if(isUp && isLeft || isUp && isRight){
				if(isLeft){
					directionDart = GameContext.DR_LEFT;
				}else if(isRight){
					directionDart = GameContext.DR_RIGHT;
				}
					_animator.SetFloat("StatePlayer",STATE_FLY);
					if(!isFire && !isCut){
							_animator.SetFloat("Direction",1);
						}
			}else{
					
					_animator.SetFloat("StatePlayer",STATE_JUMP);
					if(!isFire && !isCut){
							_animator.SetFloat("Direction",1);
						}
			}
		}
	}
	
	/// <summary>
	/// On a tree it climbs down 3 units per second, or sits if grounded. Off a tree it sits only
	/// when the ray hit, showing the float ring in water; in the air it aims darts downward.
	/// </summary>
	public void MoveDown(){
		if(isTriggerTree){
			if(isGround){
				_animator.SetFloat("StatePlayer",STATE_SITDOWN);
				_animator.SetFloat("Direction",1);
			}else{
				_animator.SetFloat("StatePlayer",STATE_CLIMP);
				_animator.SetFloat("Direction",2);
				transform.Translate(Vector3.down * 3f * Time.deltaTime);
				directionDart = GameContext.DR_DOWN;
			}
		}else{
			if(isGround){
				isSitdown = true;
				_animator.SetFloat("StatePlayer",STATE_SITDOWN);
				if(!isFire && !isCut){
						_animator.SetFloat("Direction",1);
					}else if(isCut && !isFire){
						_animator.SetFloat("Direction",3);
					}else{
						_animator.SetFloat("Direction",2);
					}
				if(isTriggerWater){
					voitho.SetActive(true);
				}
			}else{
				directionDart = GameContext.DR_DOWN;
			}
		
		}
	
		// Set on every call, so the controller's next move drops through one-way platforms.
		_controller.ignoreOneWayPlatformsThisFrame = true;
	}
	
	#region  JoyStick
	// register for events when the gameObject the script is attached to is enabled/disabled.
// Do not register to events in Awake/Start
 void OnEnable(){
 // register events
    EasyJoystick.On_JoystickMoveStart += On_JoystickStart;
	// OnDisable and OnDestroy remove these same three handlers.
	EasyJoystick.On_JoystickMove += On_JoystickMove;
	EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
 }
 void OnDisable(){
 // make sure to unregister any events to avoid null refferences
     EasyJoystick.On_JoystickMoveStart -= On_JoystickStart;
	 EasyJoystick.On_JoystickMove -= On_JoystickMove;
	 EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
 }
 
 void OnDestroy(){
  // make sure to unregister any events to avoid null refferences
     EasyJoystick.On_JoystickMoveStart -= On_JoystickStart;
	 EasyJoystick.On_JoystickMove -= On_JoystickMove;
	 EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
 }
 
 void On_JoystickStart (MovingJoystick move){
     isJoystick = true;
 }
 
  /// <summary>
  /// Angle sectors: (-45, 45) sets jump, (45, 130) moves right, beyond 130 or below -130 sits, and
  /// (-135, -45) moves left. An angle of -132 matches both the sit and left tests, so both run. An
  /// exact 45 matches none.
  /// </summary>
  void On_JoystickMove (MovingJoystick move){
 
  
   	isJoystick = true;
   float joyAngle = move.Axis2Angle(true);
	if(-45 < joyAngle && joyAngle < 45){
		isSitdown = false;
		isJump = true;
	}
	if(45 < joyAngle && joyAngle < 130){
		
		isSitdown = false;
		isLeft=false;
		MoveRight();
		//move right
	}
	if( 130 < joyAngle  || joyAngle < -130){
		
		isRight=false;
		isUp = false;
		isLeft=false;
		MoveDown();
		
		//move sit down
	}
	if(-135 < joyAngle  && joyAngle < -45){
		isRight=false;
		isSitdown = false;
		//move left
		MoveLeft();
	}
		
  }
  
  /// <summary>
  /// Releasing the joystick idles and clears every direction flag and the float ring.
  /// </summary>
  void On_JoystickMoveEnd (MovingJoystick move){
 	isJoystick = false;
		isJump = false;
		
		PlayerIdle();
		isSitdown = false;
		if(isTriggerWater){
			voitho.SetActive(false);
		}
		
		if(isLeft){
			isLeft = false;
		}
		if(isRight){
			isRight = false;
		}
		if(isSitdown){
			isSitdown = false;
		}
		if(isUp){
			isUp = false;
		}
  }
  
  /// <summary>
  /// Unity calls this each physics step while overlapping. It sets climbing again once sideways
  /// input stops, whether or not the player is airborne.
  /// </summary>
  void OnTriggerStay2D (Collider2D other) {
  
  		if(other.gameObject.tag == "Tree" && !isLeft && !isRight){
		isTriggerTree = true;
	}
  }
	#endregion
	
	#region fire
	/// <summary>
	/// Only the first call shows a cutting pose. isCut stays set until DisableCut, ThrowDarts or
	/// the boxmapboss exit clears it.
	/// </summary>
	public void Cut(){
		isFire=false;
		if(!isCut){
			isCut=true;
			if(!isTriggerTree){
				if(_controller.isGrounded){
					_animator.SetFloat("StatePlayer",STATE_STANDAR);
					_animator.SetFloat("Direction",3);
				}else{
					_animator.SetFloat("StatePlayer",STATE_FLY);
					_animator.SetFloat("Direction",3);
				}
			}else{
				if(_controller.isGrounded){
					_animator.SetFloat("StatePlayer",STATE_STANDAR);
					_animator.SetFloat("Direction",3);
				}else{
					_animator.SetFloat("StatePlayer",STATE_CLIMP);
					_animator.SetFloat("Direction",4);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Setting isNiemChu stops Update and blocks dart damage. The background objects are kept in a
	/// field so DisableNiemChu can set them back to idle after Time_NiemChu seconds.
	/// </summary>
	public void NiemChu(){
		background = GameObject.FindGameObjectsWithTag("background");
		isLeft = false;
		isUp = false;
		isSitdown = false;
		isRight = false;
		GameContext.isNiemChu = true;
		SoundManager.PlaySound(clipNiemChu);
		Music.instance.PauseMusic();
		GameSceenControl.Instance.HideControl();
		foreach(GameObject go in background){
			go.GetComponent<Animator>().Play(Animator.StringToHash("nhapnhay"));
		}
		_animator.SetFloat("StatePlayer",STATE_STANDAR);
		_animator.SetFloat("Direction",4);
		StartCoroutine(DisableNiemChu());
	}
	
	GameObject[] background;
	
	IEnumerator DisableNiemChu(){
		yield return new WaitForSeconds(GameContext.Time_NiemChu);
		GameSceenControl.Instance.EnableControl();
		GameContext.isNiemChu=false;
		_animator.SetFloat("StatePlayer",STATE_STANDAR);
		_animator.SetFloat("Direction",1);
		// Music resumes only if the saved music setting is on.
		if(PlayerPrefs.GetInt(GameContext.StrMusic) == GameContext.MUSIC_ON){
			Music.instance.PlayMusic();
		}
		foreach(GameObject go in background){
			go.GetComponent<Animator>().Play(Animator.StringToHash("idle"));
		}
	}
	
	public void DisableFire(){
		isFire = false;
	}
	public void DisableCut(){
		isCut = false;
	}
	
	/// <summary>
	/// A dart spawns only after nextFire has passed and isFire is clear. isFire then blocks further
	/// darts until DisableFire runs or Z is released during a call.
	/// </summary>
	public void ThrowDarts(){
		isCut = false;
		if(Time.time > nextFire  && !isFire){
			isFire = true;
			if(!isTriggerTree){
				if(_controller.isGrounded){
					_animator.SetFloat("StatePlayer",STATE_STANDAR);
					_animator.SetFloat("Direction",2);
				}else{
					_animator.SetFloat("StatePlayer",STATE_FLY);
					_animator.SetFloat("Direction",2);
				}
			}else{
				if(_controller.isGrounded){
					_animator.SetFloat("StatePlayer",STATE_STANDAR);
					_animator.SetFloat("Direction",2);
				}else{
					_animator.SetFloat("StatePlayer",STATE_CLIMP);
					_animator.SetFloat("Direction",3);
				}
			}
			nextFire=Time.time + fireRate;
			SpawDarts();
		}
		if(Input.GetKeyUp(KeyCode.Z)){
			isFire = false;
		}
	}
	
	/// <summary>
	/// Health 1 spawns darts; any other value spawns dartsExtra. Each dart copies directionDart as
	/// it is when spawned.
	/// </summary>
	private void SpawDarts(){
		if(health == 1){
			GameObject dart = (GameObject)Instantiate(darts,posWeapons_sitdown.transform.position,Quaternion.identity);
			dart.GetComponent<Darts>().direction = directionDart;
		}else{
			GameObject dart = (GameObject)Instantiate(dartsExtra,posWeapons_sitdown.transform.position,Quaternion.identity);
			dart.GetComponent<Darts>().direction = directionDart;
		}
	}
	#endregion
	
	#region button
	/// <summary>
	/// Pressing one direction clears the other, so both never stay held.
	/// </summary>
	public void ButtonMoveLeft(){
		if(!btnMoveLeft){
			btnMoveLeft=true;
		}
		btnMoveRight=false;
		isRight = false;
	}
	
	public void ButtonMoveRight(){
		if(!btnMoveRight){
			btnMoveRight=true;
		}
		btnMoveLeft = false;
		isLeft = false;
	}
	
	public void ButtonMoveUp(){
		if(!btnMoveUp){
			btnMoveUp=true;
		}
		print ("uppppppppppppppp");
		isJump = true;
		
		isSitdown=false;
		btnMoveDown=false;
	}
	
	/// <summary>
	/// Down cancels every other button and direction flag.
	/// </summary>
	public void ButtonMoveDown(){
		print ("downnnnnnnnnnnnnnn");
		isRight=false;
		isUp = false;
		isLeft=false;
		btnMoveDown=true;
		btnMoveLeft=false;
		btnMoveRight=false;
		btnMoveUp=false;
	}
	
	public void ButtonUpMoveLeft(){
		btnMoveLeft=false;
		isLeft = false;
	}
	
	public void ButtonUpMoveRight(){
		btnMoveRight=false;
		isRight = false;
	}
	
	public void ButtonUpMoveUp(){
		btnMoveUp=false;
		isJump = false;
		
	}
	
	public void ButtonUpMoveDown(){
		isJump = false;
		btnMoveDown=false;
		print ("downnnnnnnnnnnnnnn falseeeeee");
		isSitdown=false;
		
		if(isTriggerWater){
			voitho.SetActive(false);
		}
	}
	#endregion
	
	/// <summary>
	/// Steps health up from 1 to 2 to 3; at 3 it does nothing.
	/// </summary>
	public void UpdatePlayer(){
		if(health==1){
			_animator.SetInteger("Player",2);
			health = 2;
		}else if(health==2){
			_animator.SetInteger("Player",3);
			health = 3;
		}
	}
	
	/// <summary>
	/// Ignored while paused, after game over or after a win.
	/// </summary>
	public void MinusHealthPlayer(){
		if(!GameContext.isPause && !GameContext.Game_Over && !GameContext.Game_Win){
			if(health==1){
				GameSceenControl.Instance.MinusLife();
			}else if(health == 2){
				health=1;
				_animator.SetInteger("Player",1);
			}else if(health == 3){
				health=2;
				_animator.SetInteger("Player",2);
			}
		}
	}
	
	public void EatItemPowerUp(){
		// The integer overload excludes the maximum, so randomNumber is only ever 1 or 2.
		int randomNumber = Random.Range(1,3);
		if(randomNumber == 1){
			// Raised only while runSpeed is 5 or less, so with the initial 8 it stays 8, though
			// the message still shows.
			if(runSpeed <= 5){
				runSpeed++;
			}
			Notification.Instance.ShowMessenger("run speed +1");
		}else if(randomNumber == 2){
			GameSceenControl.Instance.AddLife();
		}
		
	}
	/// <summary>
	/// Restores only runSpeed, not gravity or jumpHeight.
	/// </summary>
	private void ResetPlayer(){
		runSpeed = saveRunSpeed;
	}
}
