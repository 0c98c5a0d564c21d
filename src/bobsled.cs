/*
 * Drives a sled through two front WheelColliders: any nonzero on-screen input from GUIController
 * wins over the "Horizontal_chopper" and "Vertical_chopper" axes. A run timer is kept as formatted
 * text in currentTimeText. An impact at or above crashSpeed turns all child ragdolls physical,
 * detaches them and shows one crash message. Because detached riders no longer go away with the
 * sled, OnDestroy destroys them explicitly.
 */
using UnityEngine;


public class bobsled : controller
{
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	private Rigidbody vehicleRigidBody;
	private ragdoll[] Ragdolls;
	private float startTimer;
	private float currentTime;
	[HideInInspector]
	public string currentTimeText;
	private GUIController guiController;
	public float speedMultiplier = 2.5f;
	public float vehicleCenterOfMass = -0.8f;
	public float crashSpeed = 50f;
	public float maxWheelRotationAI = 25f;
	public float EngineTorque = 600f;
	public float currentGearRatio = 1.45f;
	public float sledAirDrag = 35f;

	/// <summary>
	/// Truncates rather than rounds: 125.678 s gives 12567 centiseconds, so 2 minutes, 5 seconds
	/// and 67 hundredths, which is "02:05.67".
	/// </summary>
	private string FormatSeconds(float elapsed)
	{
		int centiseconds = (int)(elapsed * 100);

		int hundredths = centiseconds % 100;
		int elapsedSeconds = centiseconds / 100 % 60;
		int elapsedMinutes = centiseconds / 100 / 60;

		return string.Format("{0:00}:{1:00}.{2:00}", elapsedMinutes, elapsedSeconds, hundredths);
	}
	
	private void Start()
	{
		guiController = GetComponent<GUIController>();
		vehicleRigidBody = GetComponent<Rigidbody>();
		vehicleRigidBody.centerOfMass = new Vector3(0f, vehicleCenterOfMass, 0f);
		Ragdolls = gameObject.GetComponentsInChildren<ragdoll> ();

		startTimer = Time.timeSinceLevelLoad;
	}
	
	private void FixedUpdate()
	{
		inputUpdate();
		// A nonzero GUI value is sign-flipped before use, while the keyboard axis is used as is.
		inputX = (guiController.input_Horizontal > 0 || guiController.input_Horizontal < 0) ? -guiController.input_Horizontal : Input.GetAxis("Horizontal_chopper");
		inputY = (guiController.input_Vertical > 0 || guiController.input_Vertical < 0) ? guiController.input_Vertical : Input.GetAxis("Vertical_chopper");
		
		// Drag grows with speed: at 35 units/s with the default sledAirDrag it equals 1.
		vehicleRigidBody.drag = vehicleRigidBody.velocity.magnitude / sledAirDrag;
		// With the defaults, full forward input gives 600 / 1.45 × 2.5 ≈ 1034 torque per wheel.
		FrontLeftWheel.motorTorque = (EngineTorque /currentGearRatio) * (inputY * speedMultiplier);
		FrontRightWheel.motorTorque = (EngineTorque /currentGearRatio) * (inputY * speedMultiplier);
		FrontLeftWheel.steerAngle = maxWheelRotationAI * inputX;
		FrontRightWheel.steerAngle = maxWheelRotationAI * inputX;

		currentTime = Time.timeSinceLevelLoad - startTimer;
		currentTimeText = FormatSeconds (currentTime);
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if(collision.relativeVelocity.magnitude >= crashSpeed)
		{
			foreach (ragdoll r in Ragdolls)
			{
				r.setRagdoll(true);
				r.myGameObject.transform.parent = null;
			}
		
			// Looking the object up by name keeps a second crash from stacking another message;
			// GUIText positions are in viewport units, so 0.5, 0.4 sits near the screen centre.
			if (!GameObject.Find("crashText")) 
			{
				GameObject crashText = new GameObject("crashText");
				crashText.transform.position = new Vector3(.5f, .4f, 15f);
				GUIText txt = crashText.AddComponent<GUIText>();
				txt.text = "Ouchhhh... That's gotta hurt... \nSlow down and try turning out of the corners sooner ! \nChoose an avatar and try again!";
				txt.alignment = TextAlignment.Center;
				txt.anchor = TextAnchor.MiddleCenter;
				txt.fontSize = 24;
				txt.fontStyle = FontStyle.Bold;
			}
		}
	}
	
	private void OnDestroy()
	{
		// Ragdolls stays null if the sled is destroyed before Start runs.
		if (Ragdolls != null && Ragdolls.Length > 0) 
		{
			foreach (ragdoll r in Ragdolls) 
			{
				if (r.myGameObject != null) 
				{
					Destroy (r.myGameObject);
				}
			}
		}
	}
}
