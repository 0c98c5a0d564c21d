using UnityEngine;

/// <summary>
/// CharacterController based rider with walking, running and sliding modes.
/// </summary>
public class snowboardControl : MonoBehaviour {
	public float player_speed = 0;
	// Public variables you can access through a script reference
	public float speed = 3.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public bool grounded;  // The status of the character
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 moveDirection2 = Vector3.zero;
	private float verticalSpeed = 0.0f;  // The current vertical speed
	private float moveSpeed = 0.0f;
	private bool jumping = false;
	public bool player_control = true;
	private float smoothSpeed = 10.0f;
	private float smoothDirection = 10.0f;
	private CharacterController controller;  // Component attached to this object that allows movement
	public float angle = 0.0f;
	public bool sliding = false;					// Are we sliding?
	private RaycastHit hit;
	private float rayDistance; 
	private float slideLimit; 
	private bool canJump = true;
	private Transform myTransform;

	float slideSpeed = 2.0f; 

	private Vector3 movement_momentum = Vector3.zero;
	public Quaternion transform2;
	
	/// <summary>
	/// Modes are the MODE_ constants; any value other than MODE_SLIDING takes the walking movement
	/// path.
	/// </summary>
	public int SNOWBOARD_MODE = snowboardControl.MODE_SLIDING;
	public const int MODE_WALKING = 1;
	public const int MODE_SLIDING = 2;
	public const int MODE_RUNING = 3;
	public float momentum_angle = 0;

	public float fireRate = 0.5f;
	public bool player_steered = false;
	private float nextFire =0;
	private Vector3 last_transform =  Vector3.zero;

	private GameObject board;
	private GameObject riderModel;
	private float facingFactor;
	private float slideFacingAngle;
	private Vector3 movement;
	private Vector3 movement_sliding;
	
	public float inputX = 0;
	public float inputY = 0;
	
	public bool destroyed = false;
	// Use this for initialization
	void  Start (){
		initialize();
	}
	
	void initialize(){
		if(destroyed)return;
		this.controller = GetComponent<CharacterController>();
		myTransform = transform;
		// Ray long enough to reach just past the bottom of the capsule.
		rayDistance = controller.height * .5f + controller.radius; 
		// Slightly under the slope limit so sliding starts before the controller refuses the
		// slope.
		slideLimit = controller.slopeLimit - .1f; 
		riderModel = GameObject.Find("Sport04");
		board = GameObject.Find("Marmot_Snowboard");
	}
	
	void FixedUpdate (){
		// Scene objects are searched again while missing, which also covers them being created
		// after Start.
		if(!board){
			initialize();
		}
		if(!riderModel){
			initialize();
		}
		if(destroyed)return;
		//Get input 
		inputX = Input.GetAxis("Horizontal_chopper");
		inputY =  Input.GetAxis("Vertical_chopper");

		// fireRate debounces F: holding it toggles at most once every 0.5 seconds.
		if(Input.GetKey(KeyCode.F) && Time.time > nextFire){
			nextFire = Time.time + fireRate;
			if(SNOWBOARD_MODE == snowboardControl.MODE_SLIDING){
				movement_momentum = Vector3.zero;
				SNOWBOARD_MODE = snowboardControl.MODE_WALKING;
			}else{
				movement_momentum = Vector3.zero;
				SNOWBOARD_MODE = snowboardControl.MODE_SLIDING;
			}
			moveDirection = Vector3.zero;
		}
		
		
		// Uses the hit from the previous frame's raycast, so angle lags one physics step.
		angle = Vector3.Angle(hit.normal, Vector3.up);
		sliding = false; 
		// We are going to cast a ray downward to see if we are on a slope that is too steep 
		if(Physics.Raycast(myTransform.position, -Vector3.up, out hit, rayDistance)){ 

			if(angle > slideLimit) { 
			   sliding = true; 
			} 
		}else{ 
			   // The ray was not long enough to reach the ground, so....
			   // This time we check to see if we might be beyond a downward slope that the above Raycast cannot reach.  The below Raycast could purposely be 
			   // made longer than the controller.radius if we need more angle detection sensitivity.
			   Physics.Raycast(myTransform.position + Vector3.up, -Vector3.up, out hit); 
			   if(angle > slideLimit){
			           sliding = true;
			   }
		}
		if(sliding && angle > 0){
			// A 30 degree slope gives slideSpeed 3.
			slideSpeed =  angle / 10;
		}

		Quaternion rot = Quaternion.LookRotation(movement_sliding.normalized);
		Quaternion rot2 = riderModel.transform.rotation;
		// facingFactor is 2 when both rotations match, 1 at 90 degrees apart and 0 when opposite.
		facingFactor = 1-((Quaternion.Angle(rot,rot2) - 90) / 90);
		slideFacingAngle = Vector3.Angle(movement_sliding, transform.forward);

		// Capsule centre rises with slope: a 30 degree slope gives 1.08.
		controller.center = new Vector3(0,1.05f + angle / 1000,0);
	
	}
		
	void  Update (){
		if(destroyed)return;
		UpdateSmoothedMovementDirection();
		if(destroyed)return;
		// Apply gravity
		// If jumping button is pressed
		if (grounded) {
			// Grounded clears vertical speed so gravity does not build up while on the ground.
			verticalSpeed = 0f;
			if (canJump && Input.GetButton ("Jump")) {
				
				// Faster riders jump higher, by up to 10 extra at 40 units per second and above.
				verticalSpeed = jumpSpeed + Mathf.Clamp(player_speed / 4,0,10);

				jumping = true;
				SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
				
			}
		}
		verticalSpeed -= gravity * Time.deltaTime;

		movement = Vector3.zero;
		movement_sliding = Vector3.zero;
		Vector3 movement_vertical = new Vector3(0,verticalSpeed,0);
		if(SNOWBOARD_MODE == snowboardControl.MODE_SLIDING){
			movement = movement_momentum + moveDirection2 * moveSpeed + movement_vertical;

			Vector3 nrm = hit.normal;
			// Flipping y gives a downhill vector; OrthoNormalize then makes it perpendicular to
			// the normal and unit length.
			movement_sliding.Set(nrm.x,-nrm.y,nrm.z);

			Vector3.OrthoNormalize(ref nrm, ref movement_sliding);
			movement_sliding *= slideSpeed * facingFactor;
			movement += movement_sliding;

			float f = 0.2f;
			// Momentum gathers 20 percent per second of this frame's total movement, so it carries
			// between frames.
			movement_momentum += movement * f * Time.deltaTime;

			float m_angle = angle * (facingFactor - 0.5f);
			if(m_angle < 0)m_angle = 0;
			if(m_angle > 60)m_angle = 60;
			momentum_angle = Mathf.Lerp(momentum_angle , m_angle,  ((50 - angle) / 100) * Time.deltaTime);
			
			if(!player_steered){
				// Without steering input momentum loses 5 percent per frame.
				movement_momentum *= 0.95f;

			}
			f = movement_momentum.magnitude;
			// Momentum above 60 is pulled back toward 60 gradually rather than cut.
			if(f > 60){
				f = Mathf.Lerp(f, 60, 0.3f * Time.deltaTime);
				movement_momentum = movement_momentum.normalized * f;
			}
		

			movement *= Time.deltaTime;
			last_transform = transform.position;
			// Move the controller
			CollisionFlags flags = controller.Move(movement);
			// Speed is measured from the actual move, so collisions that block motion lower it.
			player_speed = Vector3.Distance(transform.position, last_transform) / Time.deltaTime;
			grounded = (flags & CollisionFlags.CollidedBelow) != 0;
		   
		
		    if(player_control && player_speed > 10){
				// At speed the rider faces the travel direction; slower, it faces the input
				// direction.
				transform2 = Quaternion.LookRotation(movement);
			}else{
				transform2 = Quaternion.LookRotation(moveDirection);
			}
         	transform.rotation =  Quaternion.Lerp(transform.rotation , transform2, 9 * Time.deltaTime); 


			if(slideFacingAngle > 15 && player_control && player_speed > 10){

				movement_vertical = transform.localEulerAngles;

				// Tilts the rider to 15 degrees pitch while travel and facing differ by more than
				// 15 degrees.
				movement_vertical.Set(15,movement_vertical.y,movement_vertical.z);
				transform.localEulerAngles = movement_vertical;
				
			}
		}else{
			// moveDirection is not affected by slopes, which means our movement speed will be constant even when going up/down slopes
			movement =  moveDirection2 * moveSpeed + movement_vertical;

			movement *= Time.deltaTime;
			last_transform = transform.position;
			// Move the controller
			CollisionFlags flags = controller.Move(movement);
			player_speed = Vector3.Distance(transform.position, last_transform) / Time.deltaTime;
			grounded = (flags & CollisionFlags.CollidedBelow) != 0;
			transform2 = Quaternion.LookRotation(moveDirection);
         	transform.rotation =  Quaternion.Lerp(transform.rotation , transform2, 3 * Time.deltaTime); 
		}

		if (grounded && jumping) {
			// reset jumping state if character controller is grounded
			jumping = false;
			SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	
	private void  UpdateSmoothedMovementDirection (){
		
		if(destroyed)return;
		Transform cameraTransform = Camera.main.transform;

		// Camera forward flattened to the ground; right is its horizontal perpendicular.
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
			forward.y = 0;
			forward = forward.normalized;

			Vector3 right = new Vector3(forward.z,0, -forward.x);

		Vector3 targetDirection = Vector3.zero;
		Vector3 targetDirection2 = Vector3.zero;

		if(SNOWBOARD_MODE == snowboardControl.MODE_SLIDING){
			float a = player_speed / 3;
			// Steering gain a is in 1..20, reached at player_speed 3 and 60.
			a = Mathf.Clamp(a, 1,20);
			// Forward input only pushes downhill when facingFactor is above 0.5; below that it reverses.
			float b = Mathf.Clamp(a * 2 * (facingFactor - 0.5f) , -10,10);

			targetDirection = inputX * right * a  +
			                 inputY * forward * b;
			targetDirection2 = targetDirection;
	
		}else if(SNOWBOARD_MODE ==  snowboardControl.MODE_WALKING ){
			targetDirection = inputX * right * 2 + inputY * forward;
			

			targetDirection2 = targetDirection;
		}else{
			targetDirection = inputX * right * 2 + inputY * forward * 3;
			

			targetDirection2 = targetDirection;
		}
		
		// With no input the last direction is kept, so rotation has a target even when idle.
		if (targetDirection != Vector3.zero){
			moveDirection = Vector3.Lerp(moveDirection, targetDirection, smoothDirection * Time.deltaTime);
			moveDirection = moveDirection.normalized;

			moveDirection2 = Vector3.Lerp(moveDirection2, targetDirection2, smoothDirection * Time.deltaTime);
			moveDirection2 = moveDirection2.normalized;
			player_steered = true;
		}else{
			player_steered = false;
		}
		
		
		// Smooth the speed based on the current target direction
		float curSmooth = smoothSpeed * Time.deltaTime;
		
		if(!grounded){
			curSmooth *= 0.5f;	
		}
		
		moveSpeed = Mathf.Lerp(moveSpeed, targetDirection.magnitude * speed , curSmooth);

		// At player_speed 100 moveSpeed is scaled by 0.8, holding the rider near 80.
		if(player_speed > 80){
			moveSpeed *= 80 / player_speed;
		}
	}
	
	void  OnDestroy (){
		// Checked at the top of every callback so nothing runs on a torn-down object.
		destroyed = true;
	}
	
	public float GetSpeed (){
		return moveSpeed;
	}
	
	public bool  IsJumping (){
		return jumping;
	}
	
	public Vector3 GetDirection (){
		return moveDirection;
	}
	
	void  OnGUI (){
		if(destroyed)return;
		string label = "ANGLE : " + angle + " : SPEED :" + player_speed + "MODE:";
		if(SNOWBOARD_MODE == snowboardControl.MODE_WALKING){
			label += "WALKING";
		}else{
			label += "SLIDING";
		}
		GUI.Label (new Rect(10, 30, 600, 40), label);
		label =  "SWITCH KEY 'F' TO CHANGE MODE" + slideFacingAngle;
		GUI.Label (new Rect(10, 50, 600, 60), label);
	}
}
