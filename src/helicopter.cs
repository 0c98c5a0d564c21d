/*
 * Flies a helicopter whose script sits on a child of the vehicle; the parent holds the Rigidbody
 * and the GUIController. Update reads input, with nonzero GUI values overriding the axes, and
 * adjusts a clamped throttle from which it sets the rotor spin rates. It also tilts the child
 * model to show banking. FixedUpdate applies throttle-scaled accelerations to the parent body and
 * turns it about its vertical axis.
 */
using UnityEngine;


public class helicopter : controller
{
	public float minThrottle = 20f;
	public float maxThrottle = 60f;
	public float throttleSpeed = 1f;
	public float initialThrottle = 1f;
	
	public float maxBanking = 45f;
	public float bankingSpeed = 5f;
	
	private float myThrottle;
	
	// banking
	private float bankingX;
	private float bankingY;
	
	// transforms
	private Transform vehicleTransform;
	private Transform chopperTransform;

	private Rigidbody myRigidbody;
	private GameObject myGameObject;

	private rotate rotScriptMain;
	private rotate rotScriptTail;

	private GUIController guiController;
	
	// Use this for initialization
	private void Start()
	{
		guiController = transform.parent.GetComponent<GUIController>();

		myThrottle = 0;
		
		bankingX = 0;
		bankingY = 0;
		
		myGameObject = transform.parent.gameObject;
		myRigidbody = myGameObject.GetComponent<Rigidbody>();
		
		vehicleTransform = myGameObject.transform;
		chopperTransform = transform;

		// Keeps only the yaw, levelling the vehicle before the rigidbody becomes non-kinematic.
		vehicleTransform.rotation = Quaternion.Euler (new Vector3 (0, vehicleTransform.eulerAngles.y, 0));
		rotScriptMain = transform.Find ("main_Rotor").gameObject.GetComponent<rotate> ();
		rotScriptTail = transform.Find ("tail_Rotor").gameObject.GetComponent<rotate> ();


		// The default initialThrottle of 1 is below minThrottle, so the first Update clamps it to
		// 20.
		myThrottle = initialThrottle;
		
		myRigidbody.isKinematic = false;

	}
	
	private void FixedUpdate()
	{
		// Acceleration mode ignores mass; with throttle 20, full altitude input and a 0.02 s step,
		// the body gains 0.4 units/s² upward.
		myRigidbody.AddForce(altitude  * Vector3.up * myThrottle * Time.deltaTime, ForceMode.Acceleration);

		myRigidbody.AddForce (inputY * vehicleTransform.forward * myThrottle * Time.deltaTime, ForceMode.Acceleration);
		myRigidbody.AddForce (inputX * vehicleTransform.right * myThrottle * Time.deltaTime, ForceMode.Acceleration);
		
		// Turns by throttle degrees per second at full combined input, for example 20 °/s at
		// minimum throttle.
		vehicleTransform.Rotate (Vector3.up * (inputX + mouseX) * myThrottle * Time.deltaTime);
	}
	
	private void Update()
	{
		inputUpdate();

		inputX = (guiController.input_Horizontal > 0 || guiController.input_Horizontal < 0) ? guiController.input_Horizontal : Input.GetAxis("Horizontal_chopper");
		inputY = (guiController.input_Vertical > 0 || guiController.input_Vertical < 0) ? guiController.input_Vertical : Input.GetAxis("Vertical_chopper");
		altitude = (guiController.input_Elevation > 0 || guiController.input_Elevation < 0) ? guiController.input_Elevation : Input.GetAxis("Altitude");

		// controls
		myThrottle += throttle * throttleSpeed *  Time.deltaTime;
		myThrottle = Mathf.Clamp (myThrottle, minThrottle, maxThrottle);

		// At minimum throttle the factor is 1, so the rotor keeps its set speed; at 60 it is (0.4
		// × 0.4 × rotateMultiplier + 1) times that speed.
		rotScriptMain.rotateSpeedY = (((maxThrottle - minThrottle) / 100) * ((myThrottle - minThrottle) / 100) * rotScriptMain.rotateMultiplier + 1) * rotScriptMain.setSpeedY; 
		rotScriptTail.rotateSpeedX = (((maxThrottle - minThrottle) / 100) * ((myThrottle - minThrottle) / 100) * rotScriptTail.rotateMultiplier + 1) * rotScriptTail.setSpeedX;


		// banking
		bankingX = Mathf.Lerp (bankingX, -Mathf.Clamp(inputX + mouseX, -1f, 1f) * (maxBanking * (myThrottle / maxThrottle)), bankingSpeed * Time.deltaTime);
		// At throttle 30, full input aims for 45 × 30/60 = 22.5°, approached at bankingSpeed ×
		// deltaTime per frame; the roll target is negated and the applied pitch is halved.
		bankingY = Mathf.Lerp (bankingY, inputY * (maxBanking * (myThrottle / maxThrottle)), bankingSpeed * Time.deltaTime);
		
		// Applying tilting to the chopper
		chopperTransform.rotation = Quaternion.Euler (bankingY / 2, chopperTransform.eulerAngles.y, bankingX);
	}
	
	private void OnGUI()
	{

	}
}
