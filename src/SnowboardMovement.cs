/*
 * Moves a character that switches with F between walking and snowboarding. Update reads input
 * through inputUpdate, then walks, or slides downhill, steers, charges and releases jumps, snaps
 * the body onto the ground below by raycast, and sets snow particle emission from player_speed.
 * LateUpdate runs after animation and, while boarding, pins the Skeleton and calls
 * snowboardFeetUpdate on the board's snowboardFeetSettings, which reads isBoarding back. Start
 * needs a scene object named "snowParticle" carrying a ParticleEmitter and a TrailRenderer.
 */
using UnityEngine;

public class SnowboardMovement : controller {

public float player_speed = 0;

private float snowboardSpeed;
private float jumpStrength;
private bool isJumping = false;
/// <summary>
/// Set when a jump is released; landing is only accepted once Time.time has moved past it, so the
/// ground the jump starts from does not end it in the same frame.
/// </summary>
private float lastJumpTime;

private RaycastHit gravityHit;
private RaycastHit normalHit;

public Transform Skeleton;
public Transform pelvisBone;

[HideInInspector]
public bool isBoarding;
public GameObject snowboard;
public Transform handLocator;
public Transform footLocator;

private snowboardFeetSettings feetSettings;

public GameObject snowParticleObject;
private ParticleEmitter snowTrail;
private TrailRenderer trailRend;
public float particles_multiply = 10;

private Vector3 last_transform = Vector3.zero;
	
//z-axis movement
public float walkSpeed = 2.5f;
public float walkRotateSpeed = 40.0f;
public float runSpeed = 6.0f;
public float runRotateSpeed = 80.0f;
public float snowboardRotateSpeed = 25.0f;
public float snowboardSlideSpeed = 10.0f;
public float snowboardMaxSpeed = 25.0f;
public float snowboardIncreaseSpeed = 2.0f;
public float maxJumpStrength = 25.0f;
public float jumpIncrease = 0.5f;

//y-axis movement controls
private float gravityVector = 6.8f;
public float gravityOffset = 1.25f;
public float gravityLengthCheck = 1.5f;

void Start(){
	feetSettings = snowboard.GetComponent<snowboardFeetSettings>();
	
	snowParticleObject = GameObject.Find("snowParticle");
	snowTrail = snowParticleObject.GetComponent<ParticleEmitter>();
	snowTrail.emit = false;
	
	trailRend = snowParticleObject.GetComponent<TrailRenderer>();
	trailRend.enabled = false;
}

void LateUpdate(){
	if(!isBoarding){
		// Runs after the animation pose is applied each frame, so these offsets act on the
		// animated skeleton.
		Skeleton.Translate(new Vector3(0,0,-0.7f));
	}else{
		Skeleton.transform.localPosition = new Vector3(-0.1f, 0.3f, 0.25f);
		
		// Leg IK must follow the final pose, which is why it is called from LateUpdate.
		feetSettings.snowboardFeetUpdate();
	}
}

void Update(){
	// Recorded before any movement so the speed computed at the end of the boarding branch covers
	// only this frame's motion.
	last_transform = transform.position;
	
	inputUpdate();
	
	//If F is pressed change snowboard and foot holder
	if(Input.GetKeyDown(KeyCode.F)){
		if(isBoarding){
			snowboard.transform.parent = handLocator;
			snowboard.transform.localPosition = new Vector3(0,0.025f,0);
			snowboard.transform.localRotation = Quaternion.Euler(new Vector3(45,145,0));
		}else{
			snowboard.transform.parent = footLocator;
			snowboard.transform.localPosition = new Vector3(0,-0.25f,0);
			snowboard.transform.localRotation = Quaternion.Euler(new Vector3(-90,90,-90));
		}
		
		// Resetting the jump keeps a charged or active jump from carrying over into the other
		// mode.
		isBoarding = !isBoarding;
		isJumping = false;
		jumpStrength = 0;
	}
	
	if(!isBoarding){
		transform.Translate(new Vector3(0, 0, (Input.GetKey(KeyCode.LeftShift) ? runSpeed : walkSpeed) * inputY * Time.deltaTime));
		transform.Rotate(new Vector3(0, (Input.GetKey(KeyCode.LeftShift) ? runRotateSpeed : walkRotateSpeed) * inputX * Time.deltaTime, 0));
		if(Mathf.Abs(inputY) > 0.5f){
			if(Input.GetKey(KeyCode.LeftShift)){
				GetComponent<Animation>().CrossFade("run");
			}else{
				GetComponent<Animation>().CrossFade("walk");
			}
		}else{
			GetComponent<Animation>().CrossFade("idle");
		}
	}else{
		//Cast a ray down from the player to get ground normal
		if(Physics.Raycast(transform.position, -Vector3.up, out normalHit)){
			//Slide player down terrain if not jumping
			if(!isJumping){
				//Reflect the down vector on the ground normal to find slide direction
				Vector3 slideNormal = -transform.up - 2 * normalHit.normal * Vector3.Dot(-transform.up, normalHit.normal);
				
				// Slide speed is (snowboardSpeed + snowboardSlideSpeed) / 1.5; with no built-up
				// speed and the default 10 that is about 6.7 units per second.
				transform.Translate(slideNormal * (snowboardSpeed + snowboardSlideSpeed) / 1.5f * Time.deltaTime, Space.World);
				
				if(Mathf.Abs(inputY) > 0.5f){
					// Added per frame, not per second: holding full forward with the default 2
					// reaches the cap of 25 in 13 frames.
					snowboardSpeed = Mathf.Clamp(snowboardSpeed + (inputY * snowboardIncreaseSpeed), 0, snowboardMaxSpeed);
				}else{
					// The upper bound is the current speed, so this can only lower it, down to 0.
					snowboardSpeed = Mathf.Clamp(snowboardSpeed - snowboardIncreaseSpeed, 0, snowboardSpeed);
				}
				
			}
			
			//Move player forward and rotate with Input
			transform.Translate(new Vector3(0, 0, snowboardSpeed * Time.deltaTime));
			transform.Rotate(new Vector3(0,snowboardRotateSpeed * inputX * Time.deltaTime, 0));
		}
		
		//Charge jump while space is held, release to jump
		if(Input.GetKey(KeyCode.Space) && !isJumping){
			// Charge grows 0.5 per frame while Space is held, up to maxJumpStrength.
			jumpStrength = Mathf.Clamp(jumpStrength + jumpIncrease, 0, maxJumpStrength);
		}else{
			// The first frame without Space that still has charge starts the jump.
			if(jumpStrength > 0){
				isJumping = true;
				lastJumpTime = Time.time;
			}
		}
		
		if(isJumping){
			// jumpStrength acts as upward velocity and drops by gravityVector * 4 (27.2) per
			// second, so it turns negative and the player falls.
			transform.Translate(new Vector3(0, jumpStrength * Time.deltaTime, 0));
			//Falling of jump
			jumpStrength-=(gravityVector * 4) * Time.deltaTime;
			
			//Check the ground when player is falling
			if(Physics.Linecast(transform.position, new Vector3(transform.position.x, transform.position.y - gravityLengthCheck, transform.position.z)) && lastJumpTime < Time.time){
				isJumping = false;
				jumpStrength = 0;
			}
		}
		GetComponent<Animation>().CrossFade("snowboard");
		
		// Copying the current height makes player_speed measure horizontal movement only.
		last_transform.Set(last_transform.x, transform.position.y, last_transform.z);
		player_speed = (Vector3.Distance(transform.position, last_transform) / Time.deltaTime);
	}
	
	//Apply y-axis position to 'grounded'/'falling' player
	if(Physics.Raycast(transform.position, -Vector3.up, out gravityHit) && !isJumping){
		// Snaps the body to gravityOffset above the ground hit in both modes, but not during a
		// jump.
		transform.position = new Vector3(gravityHit.point.x, gravityHit.point.y + gravityOffset, gravityHit.point.z);
	}
	
	//snow particles control
	if(snowTrail){
		if(isBoarding){
			if(isJumping){
				if(snowTrail.emit) snowTrail.emit = false;
			}else{
				if(!snowTrail.emit) snowTrail.emit = true;
			}
			
			// E.g. speed 3 with multiplier 10 gives a minimum of 30 and a maximum of 80; at speed
			// 1 or less the maximum is 0.
			snowTrail.minEmission = (player_speed * particles_multiply);
			if(player_speed > 1.0f){
				snowTrail.maxEmission = snowTrail.minEmission + 50;
			}else{
				snowTrail.maxEmission = 0;
			}
		}else{
			if(snowTrail.emit) snowTrail.emit = false;
		}
	}
}

}
