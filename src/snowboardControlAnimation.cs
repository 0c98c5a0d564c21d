using UnityEngine;

/// <summary>
/// Drives animation, board placement and snow emitter from snowboardControl's mode and speed.
/// </summary>
public class snowboardControlAnimation : MonoBehaviour {

	public const int MODE_WALKING = 1;
	public const int MODE_SLIDING = 2;
	public const int MODE_RUNING = 3;
	
	
	public float fireRate = 0.5f;

	private float nextFire;
	private float b2;
	private float b1 = -999;
	private float b3;
	private float a1;
	private float a2;
	private float a3;
	private float a4;

	private float lastforward = 0;
	private float from_lastforward = 0;
	private AnimationState lastJump;
	private float landBounceTime = 0.6f;
	// Use this for initialization
	private snowboardControl snowboardController;

	private GameObject go;
	private GameObject go2;
	
	void Start(){
		 nextFire = Time.time + fireRate;
		 // Random board angles around a base pose; b1..b3 smoothly follow a1..a3.
		 a1 =Random.Range(-10,10) + 9.730537f;
		 a2 = Random.Range(-10,10) -102.7912f;
		a3 = Random.Range(-10,10) -260.0772f;

		b1 = a1;
		b2 = a2;
		b3 = a3;
		startuj();
	}
	
	void startuj(){
		snowboardController = transform.GetComponent<snowboardControl>();
		// go and go2 stay null if the controller is already destroyed.
		if(snowboardController.destroyed)return;
		go = GameObject.Find("Marmot_Snowboard");
		go.GetComponent<ParticleEmitter>().emit = false;
		go2 = GameObject.Find("Plane");
		if(go2){
			go2.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		if(snowboardController.destroyed)return;
		if(!go){
			startuj();
		}
		if(!go2){
			startuj();
		}
		if( snowboardController.SNOWBOARD_MODE == snowboardControl.MODE_WALKING || snowboardController.SNOWBOARD_MODE == snowboardControl.MODE_RUNING ){
			if(Time.time > nextFire){
				nextFire = Time.time + fireRate;
				// New target angles every fireRate seconds give the carried board a slow wobble.
				a1 =Random.Range(-5,5) + 9.730537f;
				a2 = Random.Range(-5,5) -102.7912f;
				a3 = Random.Range(-5,5) -260.0772f;
			}
			go.GetComponent<ParticleEmitter>().emit = false;
			if(go2){
				go2.SetActive(false);
			}

			if( snowboardController.inputY <= 0){
				// Timer restarts whenever forward is not pressed, so running needs one second of
				// continuous forward.
				lastforward = Time.time;
			}
			from_lastforward = Time.time - lastforward;

			if(snowboardController.player_steered){

				if(from_lastforward < 1){
					GetComponent<Animation>().CrossFade("walk");
					if(snowboardController.inputY > 0){
						GetComponent<Animation>()["walk"].speed =1;
					}else{
						GetComponent<Animation>()["walk"].speed =-1;
					}
					// Writes back to the controller: walk and run switch the movement mode too.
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
				b1 = Mathf.Lerp(b1  ,a1, 0.5f * Time.deltaTime);
				b2 = Mathf.Lerp(b2 ,a2, 0.5f * Time.deltaTime);
				b3 = Mathf.Lerp(b3 ,a3,0.5f * Time.deltaTime);

				go.transform.localPosition = new Vector3(0.1943084f, 1.098686f, 0.05489223f);
				
				go.transform.localEulerAngles = new Vector3(b1, b2, b3);
			}else{
				GetComponent<Animation>().CrossFade("idle");
				b1 = Mathf.Lerp(b1  ,a1, 0.5f * Time.deltaTime);
				b2 = Mathf.Lerp(b2 ,a2, 0.5f * Time.deltaTime);
				b3 = Mathf.Lerp(b3 ,a3,0.5f * Time.deltaTime);

				go.transform.localPosition = new Vector3(0.1943084f, 1.098686f, 0.05489223f);

				go.transform.localEulerAngles = new Vector3(b1, b2, b3);
			}
		}else{
			go.GetComponent<ParticleEmitter>().emit = true;

			if(snowboardController.player_speed > 5){
				go.GetComponent<ParticleEmitter>().emit = true;
				Vector3 t = Vector3.zero;
				
				a4 = snowboardController.player_speed / 5;
				t.Set(0,a4,0);
				go.GetComponent<ParticleEmitter>().worldVelocity = t;

				t.Set(5,a4,5);
				go.GetComponent<ParticleEmitter>().rndVelocity = t;

				a4 = Mathf.Clamp( snowboardController.player_speed * 3 + 30,50,250);
				// This value is replaced by the next assignment.
				go.GetComponent<ParticleEmitter>().maxEmission = a4;

				a4 =  Mathf.Clamp( snowboardController.player_speed / 10,0,100);
				// player_speed 20 gives maxEmission 200.
				go.GetComponent<ParticleEmitter>().maxEmission =a4 * 100;

				if(go2){
					go2.SetActive(true);
				}
			}else{
				go.GetComponent<ParticleEmitter>().emit = false;
				if(go2){
					go2.SetActive(false);
				}
			}
			if(snowboardController.player_steered){
				GetComponent<Animation>().CrossFade("snowboard");

				go.transform.localPosition = new Vector3(-0.1351718f , 0.06153564f , 0.04295919f );
				
				go.transform.localEulerAngles = new Vector3(-89.99998f  ,  -3.711746f, 0.000f);
			}else{
				GetComponent<Animation>().CrossFade("idle");

				go.transform.localPosition = new Vector3(-0.1892609f , 0.06100922f, 0.2903187f);
				
				go.transform.localEulerAngles = new Vector3(-89.99998f  ,   -450.783f  , 0.000f);
			}
		}
		
		
		// Holds the jump animation on its last pose while airborne after landBounceTime.
		if(snowboardController.IsJumping() && lastJump != null && lastJump.time > landBounceTime) {
				lastJump.speed = 0;
		}
		
	}
	
	void DidJump(){
		if(snowboardController.destroyed)return;
		// PlayNow interrupts the current animation instead of waiting for it to end.
		lastJump = GetComponent<Animation>().CrossFadeQueued("jump", 0.3f, QueueMode.PlayNow);

	}
	
	void DidLand(){
		if(lastJump != null){
			lastJump.speed = 1;
		}
	}
}
