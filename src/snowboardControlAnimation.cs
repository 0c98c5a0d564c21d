/*
 * Animates the rider and the board object "Marmot_Snowboard" from the state of the
 * snowboardControl on the same object. Each Update picks walk, run, idle or snowboard clips, poses
 * the board as carried or ridden, and enables the board's particles and the "Plane" object only
 * when sliding faster than 5. It also writes SNOWBOARD_MODE back to the controller, switching
 * between walking and running. DidJump and DidLand are reached through the controller's
 * SendMessage calls and freeze the jump clip in mid-air until landing.
 */
using UnityEngine;

public class snowboardControlAnimation : MonoBehaviour {

	/// <summary>
	/// Same values as snowboardControl's constants; comparisons use the controller's.
	/// </summary>
	public const int MODE_WALKING = 1;
	public const int MODE_SLIDING = 2;
	public const int MODE_RUNING = 3;
	
	
	public float fireRate = 0.5f;

	private float nextFire;
	private float boardAngleY;
	private float boardAngleX = -999;
	private float boardAngleZ;
	private float targetAngleX;
	private float targetAngleY;
	private float targetAngleZ;
	private float particleValue;

	/// <summary>
	/// Last time forward input was not positive; from_lastforward is how long forward has been held
	/// since.
	/// </summary>
	private float lastforward = 0;
	private float from_lastforward = 0;
	private AnimationState lastJump;
	/// <summary>
	/// Seconds into the jump clip after which it is held still while airborne.
	/// </summary>
	private float landBounceTime = 0.6f;
	// Use this for initialization
	private snowboardControl snowboardController;

	private GameObject board;
	private GameObject snowPlane;
	
	void Start(){
		 nextFire = Time.time + fireRate;
		 // Random board angles around a base pose; the board angles smoothly follow the targets.
		 targetAngleX =Random.Range(-10,10) + 9.730537f;
		 targetAngleY = Random.Range(-10,10) -102.7912f;
		targetAngleZ = Random.Range(-10,10) -260.0772f;

		boardAngleX = targetAngleX;
		boardAngleY = targetAngleY;
		boardAngleZ = targetAngleZ;
		initialize();
	}
	
	void initialize(){
		snowboardController = transform.GetComponent<snowboardControl>();
		// board and snowPlane stay null if the controller is already destroyed.
		if(snowboardController.destroyed)return;
		board = GameObject.Find("Marmot_Snowboard");
		board.GetComponent<ParticleEmitter>().emit = false;
		snowPlane = GameObject.Find("Plane");
		if(snowPlane){
			snowPlane.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		if(snowboardController.destroyed)return;
		// Lookups repeat every frame while either object reference is missing.
		if(!board){
			initialize();
		}
		if(!snowPlane){
			initialize();
		}
		if( snowboardController.SNOWBOARD_MODE == snowboardControl.MODE_WALKING || snowboardController.SNOWBOARD_MODE == snowboardControl.MODE_RUNING ){
			// Every fireRate seconds new targets are drawn within -5 to 4 degrees of the base
			// pose, since integer Random.Range excludes the upper bound.
			if(Time.time > nextFire){
				nextFire = Time.time + fireRate;
				targetAngleX =Random.Range(-5,5) + 9.730537f;
				targetAngleY = Random.Range(-5,5) -102.7912f;
				targetAngleZ = Random.Range(-5,5) -260.0772f;
			}
			board.GetComponent<ParticleEmitter>().emit = false;
			if(snowPlane){
				snowPlane.SetActive(false);
			}

			// Any non-forward input restarts the timer, so running begins only after forward is
			// held for over one second, e.g. 1.2 s.
			if( snowboardController.inputY <= 0){
				lastforward = Time.time;
			}
			from_lastforward = Time.time - lastforward;

			if(snowboardController.player_steered){

				if(from_lastforward < 1){
					GetComponent<Animation>().CrossFade("walk");
					if(snowboardController.inputY > 0){
						GetComponent<Animation>()["walk"].speed =1;
					}else{
						// The clip plays backward whenever input is not forward.
						GetComponent<Animation>()["walk"].speed =-1;
					}
					// Writing the mode back changes how the controller scales forward input,
					// tripled when running.
					snowboardController.SNOWBOARD_MODE = snowboardControl.MODE_WALKING;
				}else{
					GetComponent<Animation>().CrossFade("run");
					if(snowboardController.inputY > 0){
						GetComponent<Animation>()["run"].speed =1;
					}else{
						GetComponent<Animation>()["run"].speed =-1;
					}
					snowboardController.SNOWBOARD_MODE = snowboardControl.MODE_RUNING;
				}
				// Lerp with 0.5 * deltaTime eases the carried board slowly toward the drawn
				// angles.
				boardAngleX = Mathf.Lerp(boardAngleX  ,targetAngleX, 0.5f * Time.deltaTime);
				boardAngleY = Mathf.Lerp(boardAngleY ,targetAngleY, 0.5f * Time.deltaTime);
				boardAngleZ = Mathf.Lerp(boardAngleZ ,targetAngleZ,0.5f * Time.deltaTime);

				board.transform.localPosition = new Vector3(0.1943084f, 1.098686f, 0.05489223f);
				
				board.transform.localEulerAngles = new Vector3(boardAngleX, boardAngleY, boardAngleZ);
			}else{
				GetComponent<Animation>().CrossFade("idle");
				boardAngleX = Mathf.Lerp(boardAngleX  ,targetAngleX, 0.5f * Time.deltaTime);
				boardAngleY = Mathf.Lerp(boardAngleY ,targetAngleY, 0.5f * Time.deltaTime);
				boardAngleZ = Mathf.Lerp(boardAngleZ ,targetAngleZ,0.5f * Time.deltaTime);

				board.transform.localPosition = new Vector3(0.1943084f, 1.098686f, 0.05489223f);

				board.transform.localEulerAngles = new Vector3(boardAngleX, boardAngleY, boardAngleZ);
			}
		}else{
			board.GetComponent<ParticleEmitter>().emit = true;

			if(snowboardController.player_speed > 5){
				board.GetComponent<ParticleEmitter>().emit = true;
				
				// Upward particle velocity is speed / 5, e.g. 4 at speed 20.
				particleValue = snowboardController.player_speed / 5;
				board.GetComponent<ParticleEmitter>().worldVelocity = new Vector3(0,particleValue,0);

				board.GetComponent<ParticleEmitter>().rndVelocity = new Vector3(5,particleValue,5);

				particleValue = Mathf.Clamp( snowboardController.player_speed * 3 + 30,50,250);
				board.GetComponent<ParticleEmitter>().maxEmission = particleValue;

				particleValue =  Mathf.Clamp( snowboardController.player_speed / 10,0,100);
				// This replaces the value set two lines earlier; e.g. speed 20 gives 90 first,
				// then 2 * 100 = 200.
				board.GetComponent<ParticleEmitter>().maxEmission =particleValue * 100;

				if(snowPlane){
					snowPlane.SetActive(true);
				}
			}else{
				board.GetComponent<ParticleEmitter>().emit = false;
				if(snowPlane){
					snowPlane.SetActive(false);
				}
			}
			if(snowboardController.player_steered){
				GetComponent<Animation>().CrossFade("snowboard");

				board.transform.localPosition = new Vector3(-0.1351718f , 0.06153564f , 0.04295919f );
				
				board.transform.localEulerAngles = new Vector3(-89.99998f  ,  -3.711746f, 0.000f);
			}else{
				GetComponent<Animation>().CrossFade("idle");

				board.transform.localPosition = new Vector3(-0.1892609f , 0.06100922f, 0.2903187f);
				
				board.transform.localEulerAngles = new Vector3(-89.99998f  ,   -450.783f  , 0.000f);
			}
		}
		
		
		// While airborne and past landBounceTime, the jump clip stops; DidLand restores speed 1.
		if(snowboardController.IsJumping() && lastJump != null && lastJump.time > landBounceTime) {
				lastJump.speed = 0;
		}
		
	}
	
	void DidJump(){
		if(snowboardController.destroyed)return;
		// The returned state is kept so Update and DidLand can change its playback speed.
		lastJump = GetComponent<Animation>().CrossFadeQueued("jump", 0.3f, QueueMode.PlayNow);

	}
	
	void DidLand(){
		if(lastJump != null){
			lastJump.speed = 1;
		}
	}
}
