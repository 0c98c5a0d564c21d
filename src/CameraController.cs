using UnityEngine;
using System.Collections;


/// <summary>
/// Third-person follow camera. LateUpdate places it behind TargetLookAt at the current preset's
/// height. Mouse wheel zoom is clamped to the preset's range, and the distance shrinks while
/// scenery blocks the view.
/// </summary>
public class CameraController : MonoBehaviour {
	
	public static CameraController Instance;
	
	// pan
	public float camera_PanRate = 3f;													// camera rotation transition speed
	public int camera_PanAmount = 45;													// camera rotation offset
	
	// target
	public Transform TargetLookAt;														// target - the point the camera will look at
	
	// occlusion
	public int maxOcclusionChecks = 10;													// how far the camera will recalculate itself
	
	// presets
	public CameraPreset curPreset;														// default "zoom" preset
	/// <summary>
	/// Indexed by (int)curPreset everywhere, so CameraPreset values must stay within 0 to 3.
	/// </summary>
	private CameraPresets[] presets = new CameraPresets[4];								// CameraPresets index
	public bool overridePresets = true;													// override the class presets - testing purpouses
	
	// overrided settings - testing purpouses
	public float override_Height = 2.5f;												// height
	public float override_YawAngle = 0f;												// rotation angle
	public float override_PitchAngle = -2.5f;											// tilt angle
	public float override_RotationDamping = 0.01f;										// rotation smooth
	public float override_HeightDamping = 0.01f;										// height smooth
	
	public float override_ZoomDistance_Min = 20f;										// min zoom
	public float override_ZoomDistance_Max = 50f;										// max zoom
	
	public float override_X_MouseSensitivity = 0.0001f;									// horizontal sensitivity
	public float override_Y_MouseSensitivity = 0.0001f;									// vertical sensitivity
	public float override_MouseWheelSensitivity = 5f;									// scroll sensitivity
	public float override_MouseInputY_MinLimit = -40f;									// y minimum input limit
	public float override_MouseInputY_MaxLimit = 80f;									// y maximum input limit
	public float override_MouseInputX_Smooth = .05f;									// x(horizontal) input smooth
	public float override_MouseInputY_Smooth = .1f;										// y(vertical) input smooth
	
	public float override_DistanceSmooth = .05f;										// how fast the camera reaches the target
	public float override_DistanceResumeSmooth = 1f;									// smooth resume distance : increase or decrease the value to make it smoothly resume follow from occlusion - after a soft left/right/down/up roll motion. Bind it to thumbsticks, pree-record it or do whatever you want
	public float override_OcclusionDistanceStep = 0.5f;									// the relative distance of each camera occlusion check
	public float override_OcclusionHeightModifier = 0f;									// increase or decrease the value to set an elevation/dump of occlusion determination
	
	// regular internal vars
	float mouseX = 0f;																	// mouse input horizontal
	float mouseY = 0f;																	// mouse input vertical
	
	float velX = 0f;																	// velocity horizontal
	float velY = 0f;																	// velocity vertical
	float velZ = 0f;																	// velocity height
	float velDistance = 0f;																// desired velocity - to ease the camera following process
	
	float distanceSmooth = 0f;															// distance smooth - distance between camera and target
	float preOccludedDistance = 0f;
	
	public float startDistance = 0f;													// start distance
	public float desiredDistance = 0f;													// continuosly recalculated distance
	public float curDistance = 0f;														// continuosly recalculated distance
	public float currentYawRotationAngle = 0f;											// continuosly recalculated yaw angle
	public float wantedYawRotationAngle = 0f;											// continuosly recalculated yaw angle
	
	// regular internal props
	public float currentHeight = 0f;													// continuosly recalculated height
	public float wantedHeight = 0f;														// continuosly recalculated height
	
	LayerMask allButPlayer;
	Vector3 position = new Vector3();													// position construction vars
	Vector3 desiredPosition = new Vector3();											// next position to reach - to construct the viewport math
	CameraSettings cSettings;															// reference to CameraSettings
	
	void Awake () {
		// Instance points to whichever controller awoke last.
		Instance = this;	
	}
	
	// initialization
	void Start () {
		
		allButPlayer = ~(1 << LayerMask.NameToLayer("Player"));
		
		definePresets();																// defining camera presets
		
		// Start runs before the first Update, so this clamp uses the values from definePresets,
		// not the overrides. With curDistance left at 0 it becomes zoomDistance_Min, for example 3
		// for preset 0.
		curDistance = Mathf.Clamp(curDistance, // clamps the current zoom distance
													presets[(int) curPreset].inputSettings.zoomDistance_Min,
													presets[(int) curPreset].inputSettings.zoomDistance_Max
													);
		
		// Kept so Reset can return to the starting zoom.
		startDistance = curDistance;													// loads daistance
		Reset();																		// reset camera values
	}
	
	// input
	void Update () {

		// Panning is only offered with overrides off. With overrides on, Update copies
		// override_YawAngle into the preset every frame and would undo the pan.
		if (Input.GetKeyUp(KeyCode.C) && overridePresets == false) {					// pan buttons/mouse				
			StartCoroutine(panCamera());
		}		
		
		// With overrides on, the inspector fields are pushed into the current preset every frame.
		// With overrides off, the preset is mirrored back into those fields, so the inspector
		// shows live values such as a panned yaw.
		if (overridePresets == true) {
			
			presets[(int)curPreset].inputSettings.zoomDistance_Min = override_ZoomDistance_Min;
			presets[(int)curPreset].inputSettings.zoomDistance_Max = override_ZoomDistance_Max;
			
			presets[(int)curPreset].inputSettings.X_MouseSensitivity = override_X_MouseSensitivity;
			presets[(int)curPreset].inputSettings.Y_MouseSensitivity = override_Y_MouseSensitivity;
			presets[(int)curPreset].inputSettings.MouseWheelSensitivity = override_MouseWheelSensitivity;
			
			presets[(int)curPreset].inputSettings.mouseInputY_MinLimit = override_MouseInputY_MinLimit;
			presets[(int)curPreset].inputSettings.mouseInputY_MaxLimit = override_MouseInputY_MaxLimit;
			
			presets[(int)curPreset].inputSettings.mouseInputX_Smooth = override_MouseInputX_Smooth;
			presets[(int)curPreset].inputSettings.mouseInputY_Smooth = override_MouseInputY_Smooth;
			
			presets[(int)curPreset].followSettings.height = override_Height;
			presets[(int)curPreset].followSettings.yawAngle = override_YawAngle;
			presets[(int)curPreset].followSettings.pitchAngle = override_PitchAngle;
			presets[(int)curPreset].followSettings.rotationDamping = override_RotationDamping;
			presets[(int)curPreset].followSettings.heightDamping = override_HeightDamping;
			
			presets[(int)curPreset].followSettings.DistanceSmooth = override_DistanceSmooth;
			presets[(int)curPreset].followSettings.DistanceResumeSmooth = override_DistanceResumeSmooth;
			presets[(int)curPreset].followSettings.OcclusionDistanceStep = override_OcclusionDistanceStep;
			presets[(int)curPreset].followSettings.OcclusionHeightModifier  = override_OcclusionHeightModifier;
		
		} else {
			
			override_ZoomDistance_Min = presets[(int)curPreset].inputSettings.zoomDistance_Min;
			override_ZoomDistance_Max = presets[(int)curPreset].inputSettings.zoomDistance_Max;
			
			override_X_MouseSensitivity = presets[(int)curPreset].inputSettings.X_MouseSensitivity;
			override_Y_MouseSensitivity = presets[(int)curPreset].inputSettings.Y_MouseSensitivity;
			override_MouseWheelSensitivity = presets[(int)curPreset].inputSettings.MouseWheelSensitivity;
			
			override_MouseInputY_MinLimit = presets[(int)curPreset].inputSettings.mouseInputY_MinLimit;
			override_MouseInputY_MaxLimit = presets[(int)curPreset].inputSettings.mouseInputY_MaxLimit;
			
			override_MouseInputX_Smooth = presets[(int)curPreset].inputSettings.mouseInputX_Smooth;
			override_MouseInputY_Smooth = presets[(int)curPreset].inputSettings.mouseInputY_Smooth;
			
			override_Height = presets[(int)curPreset].followSettings.height;
			override_YawAngle = presets[(int)curPreset].followSettings.yawAngle;
			override_PitchAngle = presets[(int)curPreset].followSettings.pitchAngle;
			override_RotationDamping = presets[(int)curPreset].followSettings.rotationDamping;
			override_HeightDamping = presets[(int)curPreset].followSettings.heightDamping;
			
			override_DistanceSmooth = presets[(int)curPreset].followSettings.DistanceSmooth;
			override_DistanceResumeSmooth = presets[(int)curPreset].followSettings.DistanceResumeSmooth;
			override_OcclusionDistanceStep = presets[(int)curPreset].followSettings.OcclusionDistanceStep;
			override_OcclusionHeightModifier = presets[(int)curPreset].followSettings.OcclusionHeightModifier;
		}
	}
	
	// update
	void LateUpdate () {
		
		// Without a target the camera keeps its last position and ignores input.
		if (TargetLookAt == null)
			return;

		HandlePlayerInput();															// mouse input
		
		int count = 0;
		
		// Each pass recomputes the position and then tests it. CheckIfOccluded shortens
		// curDistance by OcclusionDistanceStep while count < maxOcclusionChecks. Example: with 10
		// checks and a step of 0.5, at most 9 steps (4.5 units) are taken before the last check
		// snaps to the nearest hit.
		do {
			CalculateDesiredPosition();													// position calculation
			count ++;
		} while (CheckIfOccluded(count));
		
		// The final occlusion check may have changed curDistance without recomputing, so the
		// position is rebuilt once more before it is applied.
		CalculateDesiredPosition();
		UpdatePosition();																// position assigner
	}
	
	// camera presets
	void definePresets() {
		
		// CLOSE

		presets[0] = new CameraPresets();
		
		presets[0].inputSettings.zoomDistance_Min = 3f;									// min and max zoom distance levels
		presets[0].inputSettings.zoomDistance_Max = 10f;
		
		presets[0].inputSettings.X_MouseSensitivity = 5f;								// horizontal/vertical sensitivity
		presets[0].inputSettings.Y_MouseSensitivity = 5f;
		presets[0].inputSettings.MouseWheelSensitivity = 5f;							// scroll sensitivity
		
		presets[0].inputSettings.mouseInputY_MinLimit = -40f;							// min and max y axis limits
		presets[0].inputSettings.mouseInputY_MaxLimit = 80f;
		
		presets[0].inputSettings.mouseInputX_Smooth = .05f;								// horizontal/vertical smooth - how fast the camera follows the input
		presets[0].inputSettings.mouseInputY_Smooth = .1f;			
		
		presets[0].followSettings.height = 2.5f;										// camera height - vertical offset that will be applied to the target
		presets[0].followSettings.yawAngle = 0f;										// camera target yaw axis rotation - used to reproduce a classic "dead spot"
		presets[0].followSettings.pitchAngle = -2.5f;									// camera target pitch axis rotation - tilt offset that will be applied to the target
		presets[0].followSettings.rotationDamping = .01f;								// camera yaw axis rotation transition smooth - how fast the camera reaches its current rotation offset
		presets[0].followSettings.heightDamping = .03f;									// camera height transition smooth - how fast the camera reaches its current height
		
		presets[0].followSettings.DistanceSmooth = .05f;								// how fast the camera reaches the target
		presets[0].followSettings.DistanceResumeSmooth = 1f;							// smooth resume distance : increase or decrease the value to make it smoothly resume follow from occlusion - after a soft left/right/down/up roll motion. Bind it to thumbsticks, pree-record it or do whatever you want
		presets[0].followSettings.OcclusionDistanceStep = 0.5f;							// the relative distance of each camera occlusion check
		presets[0].followSettings.OcclusionHeightModifier = 0f;							// increase or decrease the value to set an elevation/dump of occlusion determination
		
		// MID

		presets[1] = new CameraPresets();
		
		presets[1].inputSettings.zoomDistance_Min = 20f;
		presets[1].inputSettings.zoomDistance_Max = 40f;
		presets[1].inputSettings.X_MouseSensitivity = 5f;
		presets[1].inputSettings.Y_MouseSensitivity = 5f;
		presets[1].inputSettings.MouseWheelSensitivity = 5f;
		presets[1].inputSettings.mouseInputY_MinLimit = -40f;
		presets[1].inputSettings.mouseInputY_MaxLimit = 80f;
		presets[1].inputSettings.mouseInputX_Smooth = .05f;
		presets[1].inputSettings.mouseInputY_Smooth = .1f;
		presets[1].followSettings.height = 5f;
		presets[1].followSettings.yawAngle = 0f;
		presets[1].followSettings.pitchAngle = -2.5f;
		presets[1].followSettings.rotationDamping = .01f;
		presets[1].followSettings.heightDamping = .03f;
		
		presets[1].followSettings.DistanceSmooth = .05f;
		presets[1].followSettings.DistanceResumeSmooth = .05f;
		presets[1].followSettings.OcclusionDistanceStep = 0.5f;
		presets[1].followSettings.OcclusionHeightModifier = 0f;

		// FORCED 1
		
		presets[2] = new CameraPresets();
		
		presets[2].inputSettings.zoomDistance_Min = 7f;
		presets[2].inputSettings.zoomDistance_Max = 20f;
		// Near-zero sensitivity leaves mouse free look with almost no effect in this preset.
		presets[2].inputSettings.X_MouseSensitivity = 0.00001f;
		presets[2].inputSettings.Y_MouseSensitivity = 0.00001f;
		presets[2].inputSettings.MouseWheelSensitivity = 5f;
		presets[2].inputSettings.mouseInputY_MinLimit = -40f;
		presets[2].inputSettings.mouseInputY_MaxLimit = 80f;
		presets[2].inputSettings.mouseInputX_Smooth = 100f;
		presets[2].inputSettings.mouseInputY_Smooth = 100f;
		presets[2].followSettings.height = 3f;
		presets[2].followSettings.yawAngle = 0f;
		presets[2].followSettings.pitchAngle = -1f;
		presets[2].followSettings.rotationDamping = .01f;
		// A heightDamping of 1 makes the height follow the target with no smoothing.
		presets[2].followSettings.heightDamping = 1f;
		
		presets[2].followSettings.DistanceSmooth = .05f;
		presets[2].followSettings.DistanceResumeSmooth = 1f;
		presets[2].followSettings.OcclusionDistanceStep = 0.5f;
		presets[2].followSettings.OcclusionHeightModifier = 3f;
		
		// FORCED 2
		
		presets[3] = new CameraPresets();
		
		presets[3].inputSettings.zoomDistance_Min = 7f;
		presets[3].inputSettings.zoomDistance_Max = 25f;
		presets[3].inputSettings.X_MouseSensitivity = 5f;
		presets[3].inputSettings.Y_MouseSensitivity = 5f;
		presets[3].inputSettings.MouseWheelSensitivity = 5f;
		presets[3].inputSettings.mouseInputY_MinLimit = -40f;
		presets[3].inputSettings.mouseInputY_MaxLimit = 80f;
		presets[3].inputSettings.mouseInputX_Smooth = .05f;
		presets[3].inputSettings.mouseInputY_Smooth = .1f;
		presets[3].followSettings.height = 3.5f;
		presets[3].followSettings.yawAngle = 0f;
		presets[3].followSettings.pitchAngle = -2.5f;
		presets[3].followSettings.rotationDamping = .05f;
		presets[3].followSettings.heightDamping = .05f;
		
		presets[3].followSettings.DistanceSmooth = .05f;
		presets[3].followSettings.DistanceResumeSmooth = 1f;
		presets[3].followSettings.OcclusionDistanceStep = 0.5f;
		presets[3].followSettings.OcclusionHeightModifier = 2f;
	}
	
	// rotation
	IEnumerator panCamera () {
		 
		float curPan = presets[(int)curPreset].followSettings.yawAngle;

		// yawAngle is kept in [0, 360). A single pan is capped at 360, and the yaw then wraps to
		// 0. Example: yaw 330 and amount 45 stop at 360 and become 0, a 30 degree turn.
		if (curPan >= 360f) {
			curPan = curPan - 360f;			// reset cur pan value	
		}
		
		float maxPan = curPan + camera_PanAmount;

		if (maxPan > 360f) {								// reset max pan value
			maxPan = 360f;	
		}
		
		while (curPan < maxPan) {

			yield return new WaitForEndOfFrame();		
			
			// The yaw advances camera_PanRate degrees per frame. Example: 45 degrees at a rate of
			// 3 takes 15 frames.
			curPan += camera_PanRate;
			
			if (curPan > maxPan) {
				curPan = maxPan;
			}
			
			presets[(int)curPreset].followSettings.yawAngle = curPan;
		}
		
		if (presets[(int)curPreset].followSettings.yawAngle >= 360) {
			presets[(int)curPreset].followSettings.yawAngle = 0;
		}
	}
	
	// input detection and assignment
	void HandlePlayerInput() {
		
		// Wheel axis values within ±0.1 are ignored as noise.
		var wheel = .1f;
		
		if (Input.GetMouseButton(1)) { // mouse freelook
			mouseX += Input.GetAxis("mouse_horizontal") * presets[(int)curPreset].inputSettings.X_MouseSensitivity;
			mouseY -= Input.GetAxis("mouse_vertical") * presets[(int)curPreset].inputSettings.Y_MouseSensitivity;
		}

		mouseY = Helper.ClampAngle(mouseY, presets[(int)curPreset].inputSettings.mouseInputY_MinLimit, presets[(int)curPreset].inputSettings.mouseInputY_MaxLimit);		// limit vertical axxis rotation
		
		if (Input.GetAxis("Mouse ScrollWheel") < -wheel || Input.GetAxis("Mouse ScrollWheel") > wheel) { // mouse wheel
			// A positive wheel value moves closer. Example: curDistance 10, wheel 0.2 and
			// sensitivity 5 give 9, which is then clamped into the preset range.
			desiredDistance = Mathf.Clamp(curDistance - Input.GetAxis("Mouse ScrollWheel") * presets[(int)curPreset].inputSettings.MouseWheelSensitivity, // max min zoom levels
												presets[(int)curPreset].inputSettings.zoomDistance_Min, 
												presets[(int)curPreset].inputSettings.zoomDistance_Max);
			// Records the player's chosen zoom so it can be restored after occlusion clears.
			preOccludedDistance = desiredDistance;
			// distanceSmooth is the SmoothDamp smooth time, so larger values are slower. Player
			// zoom uses DistanceSmooth and occlusion uses DistanceResumeSmooth.
			distanceSmooth = presets[(int)curPreset].followSettings.DistanceSmooth;		// check when occlusion is occuring then smooth the transition
		}
	}
	
	// camera transition to new desired distance
	void CalculateDesiredPosition() {
		
		ResetDesiredDistance();
		curDistance = Mathf.SmoothDamp(curDistance, desiredDistance, ref velDistance, distanceSmooth);
		
		// calculate the current offset
		desiredPosition = CalculatePosition(mouseY, mouseX, curDistance);
	}
	
	// roll calculation and assignment
	Vector3 CalculatePosition(float rotationX, float rotationY, float distance) {

		wantedYawRotationAngle = TargetLookAt.eulerAngles.y + presets[(int)curPreset].followSettings.yawAngle;
		// Transform is only written in UpdatePosition. Repeated calls in one frame therefore start
		// from the same yaw and height and do not compound the damping.
		currentYawRotationAngle = transform.eulerAngles.y;
		wantedHeight = TargetLookAt.position.y + presets[(int)curPreset].followSettings.height;
		currentHeight = transform.position.y;
		
		// The damping values are fractions of the remaining gap per call, not per second. Example:
		// current yaw 0, wanted 100, damping 0.01 gives 1 degree. LerpAngle takes the short way
		// across 0/360.
		currentYawRotationAngle = Mathf.LerpAngle(currentYawRotationAngle, wantedYawRotationAngle, presets[(int)curPreset].followSettings.rotationDamping);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, presets[(int)curPreset].followSettings.heightDamping);
		
		Quaternion currentRotation = Quaternion.Euler (0, currentYawRotationAngle, 0);
		
		// position construction
		Vector3 position = TargetLookAt.position;
		
		// The distance is applied on the horizontal plane only, because the height is replaced
		// with currentHeight just below.
		position -= currentRotation * Vector3.forward * distance;
		
		// camera up-down distance
		position = new Vector3(position.x, currentHeight, position.z);
		
		return position;
	}
	
	// camera occlusion check and assignment
	bool CheckIfOccluded(int count) {
		
		var isOccluded = false;
		
		// Occlusion lines start above the target by OcclusionHeightModifier, so low scenery near
		// the target's base can be ignored.
		var distanceFromOccluded = CheckCameraPoints(new Vector3(TargetLookAt.position.x, TargetLookAt.position.y + presets[(int)curPreset].followSettings.OcclusionHeightModifier, TargetLookAt.position.z), desiredPosition);
		
		if (distanceFromOccluded != -1) {
			if (count < maxOcclusionChecks) {
				isOccluded = true;
				
				curDistance -= presets[(int)curPreset].followSettings.OcclusionDistanceStep;
				
				// The floor keeps repeated steps from reaching zero or going negative.
				if (curDistance < 0.25f) {
					curDistance = .25f;
				}
			} else {
				// Once the check limit is reached, the camera jumps to the nearest hit distance,
				// measured from the raised ray origin, minus the near clip plane, and no nearer
				// than the same 0.25 floor.
				curDistance = Mathf.Max(distanceFromOccluded - Camera.main.nearClipPlane, .25f);
			}
			// desiredDistance follows the shortened distance so SmoothDamp does not pull back out.
			// preOccludedDistance keeps the player's zoom for a later restore.
			desiredDistance = curDistance;
			distanceSmooth = presets[(int)curPreset].followSettings.DistanceResumeSmooth;
		}
		
		return isOccluded;
	}
	
	// line casting
	float CheckCameraPoints(Vector3 from, Vector3 to) {
		
		// -1 means none of the five lines hit. Otherwise the shortest hit distance is returned.
		var distance = -1f;
		
		RaycastHit hit; // ray pointer
		
		// Four lines go to the corners of the near clip rectangle at the candidate position. A
		// fifth goes to a point one near-clip distance behind it along the camera's current
		// forward.
		Helper.ClipPlanePoints clipPlanePoints = Helper.ClipPlaneAtNear(to); // construct the camera axis and points
		
		if (Physics.Linecast(from, clipPlanePoints.UpperLeft, out hit, allButPlayer)) {
			Debug.DrawLine(from, hit.point, Color.red); // draw the casting line
			distance = hit.distance; // if it hits something zoom in
		} else {
			Debug.DrawLine(from, clipPlanePoints.UpperLeft, Color.green); // this is primary calls the raycasting positioned on the UpperLeft position
		}
		
		// LowerLeft
		if (Physics.Linecast(from, clipPlanePoints.LowerLeft, out hit, allButPlayer)) {
			Debug.DrawLine(from, hit.point, Color.red);
			// The -1 test is needed because no real hit distance is smaller than -1.
			if (hit.distance < distance || distance == -1) {
				distance = hit.distance;
			}
		} else {
			Debug.DrawLine(from, clipPlanePoints.LowerLeft, Color.green);
		}
		
		//UpperRight
		if (Physics.Linecast(from, clipPlanePoints.UpperRight, out hit, allButPlayer)) {
			Debug.DrawLine(from, hit.point, Color.red);
			if (hit.distance < distance || distance == -1) {
				distance = hit.distance;
			}
		} else {
			Debug.DrawLine(from, clipPlanePoints.UpperRight, Color.green);
		}
		
		//LowerRight
		if (Physics.Linecast(from, clipPlanePoints.LowerRight, out hit, allButPlayer)) {
			Debug.DrawLine(from, hit.point, Color.red);
			if (hit.distance < distance || distance == -1) {
				distance = hit.distance;
			}
		} else {
			Debug.DrawLine(from, clipPlanePoints.LowerRight, Color.green);
		}
		
		// Final detection
		if (Physics.Linecast(from, to + (transform.forward * -GetComponent<Camera>().nearClipPlane), out hit, allButPlayer)) {
			Debug.DrawLine(from, hit.point, Color.red);
			
			if (hit.distance < distance || distance == -1) {
				distance = hit.distance;
			}
		} else {
			Debug.DrawLine(from, to + (transform.forward * -GetComponent<Camera>().nearClipPlane), Color.green);
		}
		
		return distance;
	}
	
	// zoom reset
	void ResetDesiredDistance() {
		// This only applies while occlusion holds the distance below the player's chosen zoom. The
		// full-distance position is tested first, and the zoom is restored only if nothing lies
		// nearer than that distance.
		if (desiredDistance < preOccludedDistance) {
			
			var pos = CalculatePosition(mouseY, mouseX, preOccludedDistance);
			var pre = CheckCameraPoints(new Vector3(TargetLookAt.position.x, TargetLookAt.position.y + presets[(int)curPreset].followSettings.OcclusionHeightModifier, TargetLookAt.position.z), pos);
			
			if (pre == -1 || pre > preOccludedDistance) { // check to see if there is anything behind the target - if not then proceed with reset
				desiredDistance = preOccludedDistance;
			}
		}
	}
	
	// last (double)check - the viewport position assignment
	void UpdatePosition () {
		
		position = desiredPosition;
		
		transform.position = position;
		
		// pitchAngle is added as a vertical offset in world units, not degrees. Example: height
		// 2.5 and pitch -2.5 aim the camera at the target's own y.
		transform.LookAt(new Vector3(TargetLookAt.position.x, TargetLookAt.position.y + presets[(int)curPreset].followSettings.height + presets[(int)curPreset].followSettings.pitchAngle, TargetLookAt.position.z));

	}
	
	// game reset
	public void Reset () {
		mouseX = 0f;
		// Vertical look starts at 10 rather than 0. Reset is public and also rebuilds the
		// distances from startDistance.
		mouseY = 10f;
		curDistance = startDistance;
		desiredDistance = curDistance;
		preOccludedDistance = curDistance;
	}
}
