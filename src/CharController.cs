/*
 * Drives a character that switches between a riding avatar and an on-foot avatar. Update merges
 * GUI, keyboard and mouse input into smoothed curVertical and curHorizontal, then turns the body,
 * handles jumps, tricks and braking, and writes Animator parameters. FixedUpdate uses those values
 * to push the body and bend its velocity toward its facing while riding, or to walk it. Start must
 * pick avatar 0 before the first Update, which reads the animator that call assigns.
 */
using UnityEngine;
using System;

public class CharController : MonoBehaviour
{
	//Components and Object References

	public Transform snowboard_FrontPoint;
	public Transform snowboard_RearPoint;
	private Transform curAvatar;
	public Transform[] avatars;

	private Animator animator;
	private AnimatorStateInfo currentBaseState;
	/// <summary>
	/// Compared with currentBaseState.nameHash to choose the jump style and to allow velocity
	/// realignment, so they must match the avatars' Animator state paths.
	/// </summary>
	int idleState = Animator.StringToHash("Base Layer.Idle");
	int forwardMovementState = Animator.StringToHash("Base Layer.ForwardMovement");

	private GUIController guiController;

	//Control Variables

	public float maxDistForGrounded = 0.4f;
	
	/// <summary>
	/// Step applied per Update call, not per second: at 0.1, curVertical goes from 0 to 1 in ten
	/// frames, so ramp time depends on frame rate.
	/// </summary>
	public float input_VerticalAdjustRate = 0.1f;

	public float input_HorizontalAdjustRate = 0.1f;
	
	public float movement_WalkSpeed = 1f;
	
	public float movement_Gravity = 150f;
	
	public float movement_turnRate = 2.5f;

	public float movement_VeloAdjustForce = 0.9f;

	public float movement_BrakeModifier = 0.75f;

	public float movement_FwAdditiveForce = 5.0f;

	public float movement_FwForceMaxVelo = 5.0f;

	public float veloLerpTime = 7.5f;
	
	public float jump_Force = 25f;
	
	public float jump_Delay = 0.2f;

	public float maxVeloForStanceChange = 1f;

	// Mouse X sensitivity control - lower cailbrates to be smoother, higher sensitivity
	public float mouse_Sensitivity = 15f;
	
	//Control Variable Trackers

	public bool isBraking = false;
	
	public bool isAddingForce = false;
	private float input_Vertical;
	private float input_Horizontal;
	
	private float curVertical;
	
	private float curHorizontal;
	
	private float curVelocity;
	
	//points
	private float snowboardHeight_FrontPoint;
	
	private float snowboardHeight_RearPoint;
	
	private float snowboardHeight_Difference;
	
	private float nextJumpTime;
	
	private float normalGravity;
	
	private int playerLayerIndex;
	
	private int curTrick = 0;
	
	//States

	private bool isRiding = false;
	
	private bool isJumping = false;
	
	private bool isStopped = false;
	
	private bool isGrounded = false;

    #region Public Properties

    /// <summary>
    /// Reading this clears isJumping whenever the ground is within maxDistForGrounded, so landing
    /// ends the jump state as a side effect; Update reads it first each frame.
    /// </summary>
    public bool isCharacterGrounded { 
		get { 
			if (getDistanceToGround() < maxDistForGrounded) {
				isJumping = false;
				return true;
			} 
			return false;
		}
	}
	
	#endregion

	void Start()
	{
		//Grab Component References
		guiController = GetComponent<GUIController>();

		//Set Variables
		normalGravity = Physics.gravity.y;
		
		//Get Player Layer
		playerLayerIndex = LayerMask.NameToLayer("Player");
		// With -1 the linecast masks compute 1 << -1, which C# treats as 1 << 31, so layer 31 is
		// skipped instead.
		if (playerLayerIndex == -1) {
			Debug.LogError("You do not have a layer named 'Player'");	
		}
		
		//Set default avatar
		setCurrentAvatar(0,true);
		
		

	}
	
	void Update()
	{
		isGrounded = isCharacterGrounded;
        
		input_Vertical = ((guiController.input_Vertical > 0f || guiController.input_Vertical < 0f) ? 
		                  guiController.input_Vertical : Input.GetAxis("Vertical"));
		
		// Falls back from GUI to the raw keyboard axis and, only when that is exactly 0, to raw
		// mouse movement times mouse_Sensitivity, which can exceed 1; turning below uses only the
		// sign.
		input_Horizontal = ((guiController.input_Horizontal > 0f || guiController.input_Horizontal < 0f ) ? 
		                    guiController.input_Horizontal : (Input.GetAxisRaw("Horizontal") == 0f ? 
		                                                      Input.GetAxisRaw("mouse_horizontal")* mouse_Sensitivity: 
		                                                      Input.GetAxisRaw("Horizontal")));
		
		// Rising stops at the input but falling is bounded only by -1. Example: 0.05 toward 0 with
		// step 0.1 gives -0.05, which the dead zone below then sets to 0.
		if (curVertical < input_Vertical) {
			curVertical += input_VerticalAdjustRate;
			
			if (curVertical > input_Vertical) {
				curVertical = input_Vertical;	
			}
		}else if (curVertical > input_Vertical) {
			
			curVertical -= input_VerticalAdjustRate;
			if(curVertical < -1f){
				curVertical = -1f;	
			}
		}
		
		// With no input, values within ±0.2 snap to 0 so the smoothed value rests exactly at zero.
		if (input_Vertical == 0f && curVertical > -0.2f && curVertical < 0.2f) {
			curVertical = 0f;
		}
		
		if (curHorizontal < input_Horizontal) {
			curHorizontal += input_HorizontalAdjustRate;
			
			if (curHorizontal > input_Horizontal) {
				curHorizontal = input_Horizontal;	
			}
		}else if (curHorizontal > input_Horizontal) {
			
			curHorizontal -= input_HorizontalAdjustRate;
			if(curHorizontal < -1f){
				curHorizontal = -1f;	
			}
		}
		
		if (input_Horizontal == 0f && curHorizontal > -0.2f && curHorizontal < 0.2f) {
			curHorizontal = 0f;
		}
		
		// On release of Change Stance at or below maxVeloForStanceChange, riding switches to
		// avatar 1 on foot and on foot switches to avatar 0 riding.
		if (Input.GetButtonUp("Change Stance") && curVelocity <= maxVeloForStanceChange) {
			setCurrentAvatar(isRiding?1:0, !isRiding);
		}
       
		currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
		
		curVelocity = new Vector3(GetComponent<Rigidbody>().velocity.x,0,GetComponent<Rigidbody>().velocity.z).magnitude;

		//SCRIPT CODE IF RIDING SNOWBOARD
		
		
		if (isRiding) {
			
			//Rotation input, left right
			if (curHorizontal > 0f) {
				// Turns a fixed movement_turnRate degrees per frame whatever the size of
				// curHorizontal; at 60 frames per second 2.5 gives 150 degrees per second.
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
				                                         transform.localEulerAngles.y + movement_turnRate,
				                                         transform.localEulerAngles.z);
				
			} else if (curHorizontal < 0f) {
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
				                                         transform.localEulerAngles.y - movement_turnRate,
				                                         transform.localEulerAngles.z);
				
			}
			
			//Handle Jumping
			if (Input.GetButton("Jump")) {
				// From Idle velocity becomes (up + forward) × 0.5 × jump_Force, 12.5 each way at
				// 25; from ForwardMovement only Y is set, keeping horizontal momentum; in other
				// states velocity is unchanged but the delay still applies.
				if ((isGrounded && Time.time > nextJumpTime)) {
					if (currentBaseState.nameHash == idleState) {
						Vector3 jumpUp = (transform.up + transform.forward)*0.5f*jump_Force;
						GetComponent<Rigidbody>().velocity = jumpUp;
					} else if (currentBaseState.nameHash == forwardMovementState) {
						GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, jump_Force, GetComponent<Rigidbody>().velocity.z);
					}
					isJumping = true;
					nextJumpTime = Time.time+jump_Delay;
				}else if(!isGrounded){
					isJumping = true;
					curTrick = UnityEngine.Random.Range(0,3);
					nextJumpTime = Time.time+jump_Delay;
				}
			}
			
			//Handle breaking	
			if(curVertical < -0.1f && isGrounded){
				
				isBraking = true;
				Vector3 newVelocity =  GetComponent<Rigidbody>().velocity*movement_BrakeModifier;
				
				GetComponent<Rigidbody>().velocity = 
					Vector3.Lerp(GetComponent<Rigidbody>().velocity , 
					             newVelocity, 
					             veloLerpTime *Time.deltaTime);
				
			}else{
				
				isBraking = false;
				
			}
			
			// At or below 10 units/s, holding back on the ground while not jumping freezes the body
			// fully; any other frame restores rotation-only constraints so it can move again.
			if(GetComponent<Rigidbody>().velocity.magnitude <= 10.0f && curVertical < -0.1f && !isJumping && isGrounded){
				
				
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				
			}else{
				
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
				
			}
			
			animator.SetFloat("Vertical", curVertical);
			animator.SetFloat("Horizontal", curHorizontal);
			animator.SetFloat("Speed", curVelocity);
			animator.SetBool("Jumping", isJumping);
			animator.SetBool("doTrick", isJumping);
			animator.SetInteger("Trick", curTrick);
			
		} else {
			
			//Rotation input, left right
			if (curHorizontal > 0f) {
				
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 
					transform.localEulerAngles.y + movement_turnRate, 
					transform.localEulerAngles.z);
				
				
			} else if (curHorizontal < 0f) {
				
				
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 
					transform.localEulerAngles.y - movement_turnRate, 
					transform.localEulerAngles.z);
				
			}
			
			animator.SetFloat("Vertical", curVertical);
			
		}
		
	}
	
	void OnDisable()
	{
		Debug.Log("Snowboarder gone...");
		
		Physics.gravity = new Vector3(0, normalGravity, 0);
	}

	void FixedUpdate()
	{
		//Update Physics Settings
		Physics.gravity = new Vector3(0, -movement_Gravity, 0);
		
		if (isRiding) {
			
			//Forward input
			if (curVertical > 0f && curVelocity < movement_FwForceMaxVelo) {
				GetComponent<Rigidbody>().AddForce(transform.forward * movement_FwAdditiveForce);
				
				isAddingForce = true;
			} else {	
				isAddingForce = false;	
			}
			
			
			//Adjust Velocity To Forward		
			adjustVeloDirection();
			
		} else {
			
			// Walking reads the raw input_Vertical, not the smoothed value, and moves the
			// transform directly at movement_WalkSpeed units per second.
			if (input_Vertical > 0.1f) {
				transform.Translate(Vector3.forward * movement_WalkSpeed * Time.deltaTime);
			}
			
		}
	}
	
	/// <summary>
	/// Zeroes velocity and hides the previous avatar (skipped on the first call), shows
	/// avatars[index] and takes its Animator, so each avatar needs one. Riding frees position,
	/// lifts 0.25 and centres the collider at 0.9; on foot also freezes X and Z position, centre
	/// 1.1.
	/// </summary>
	void setCurrentAvatar(int index, bool state){
		
		if(curAvatar != null){
			
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			curAvatar.gameObject.SetActive(false);
			
		}
		
		curAvatar = avatars[index];
		
		isRiding = state;
		
		curAvatar.gameObject.SetActive(true);
		
		animator = curAvatar.GetComponent<Animator>();
		
		if(isRiding){
			
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			
			GetComponent<CapsuleCollider>().center = new Vector3(0,0.9f,0);
			
			transform.position = new Vector3(transform.position.x, 
			                                 transform.position.y + 0.25f, 
			                                 transform.position.z);
			
		}else{
			
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			
			GetComponent<CapsuleCollider>().center = new Vector3(0,1.0f + 0.1f,0);
			
		}
	}
	
	void adjustVeloDirection(){
		
		// The target keeps the current speed (Y included) but points along transform.forward,
		// scaled by movement_VeloAdjustForce, with current Y velocity restored; speed 10 at 0.9
		// gives 9 along forward.
		if (isGrounded && currentBaseState.nameHash == forwardMovementState ) {
			
			
			
			Vector3 newVelocity = transform.forward * GetComponent<Rigidbody>().velocity.magnitude;
			newVelocity *= movement_VeloAdjustForce;
			newVelocity.y = GetComponent<Rigidbody>().velocity.y;
		
			GetComponent<Rigidbody>().velocity = 
				Vector3.Lerp(GetComponent<Rigidbody>().velocity, 
				             newVelocity, 
				             veloLerpTime*Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Casts down to y = -10000 from 2.5 above the origin and from both board points, skipping the
	/// Player layer, and returns the shortest hit or 999999. The body ray reports origin height
	/// plus 2.5 over ground below the origin.
	/// </summary>
	float getDistanceToGround() {
		
		float dist = 999999;
		Vector3 a;
		Vector3 b;
		
		RaycastHit hit;
		
		a = transform.position;
		b = new Vector3(transform.position.x,-10000,transform.position.z);
		
		a.y += 2.5f;
		
		if(Physics.Linecast(a,  b, out hit, ~(1 << playerLayerIndex))){
			Debug.DrawLine(a, hit.point, Color.green);
			dist = hit.distance;
		}
		
			a = snowboard_FrontPoint.position;
			b = new Vector3(snowboard_FrontPoint.position.x,-10000,snowboard_FrontPoint.position.z);
			
			if(Physics.Linecast(a,  b, out hit, ~(1 << playerLayerIndex))){
				Debug.DrawLine(a, hit.point, Color.green);
				if(hit.distance < dist){
					dist = hit.distance;
				}
			}
			
			a = snowboard_RearPoint.position;
			b = new Vector3(snowboard_RearPoint.position.x,-10000,snowboard_RearPoint.position.z);
			
			if(Physics.Linecast(a,  b, out hit, ~(1 << playerLayerIndex))){
				Debug.DrawLine(a, hit.point, Color.green);
				if(hit.distance < dist){
					dist = hit.distance;
				}
			}
		
		return dist;
		
	}
	
	float getGroundDistanceFromTransform(Transform trs) {
		
		Vector3 a;
		Vector3 b;
		
		a = trs.position;
		b = -trs.up*10000;
		
		RaycastHit hit;
		
		
		if(Physics.Linecast(a,  b, out hit, ~(1 << playerLayerIndex))){
			Debug.DrawLine(a, hit.point, Color.green);
			return hit.distance;
		}else{
			Debug.DrawLine(a, b, Color.red);
		}
		
		return 999999;
		
	}
}
