/*
 * Groups camera tuning values into two plain nested holders, one for input limits and
 * sensitivities and one for follow offsets and damping. Each outer instance creates its own pair
 * when constructed, so both fields start non-null with every value zero.
 */
using UnityEngine;

// Camera Presets Controller.
public class CameraPresets {
	
	public CameraPresets.InputSettings inputSettings = new CameraPresets.InputSettings();
	
	public CameraPresets.FollowSettings followSettings = new CameraPresets.FollowSettings();
	
	#region Public Classes [Extended Interface]
	
	/// <summary>
	/// Holds zoom range, per-axis mouse sensitivity, vertical input limits and smoothing factors;
	/// the empty constructor leaves them all at zero.
	/// </summary>
	public class InputSettings {
		
		public float zoomDistance_Min;
		public float zoomDistance_Max;
		public float X_MouseSensitivity;
		public float Y_MouseSensitivity; 
		public float MouseWheelSensitivity;
		public float mouseInputY_MinLimit;
		public float mouseInputY_MaxLimit;
		public float mouseInputX_Smooth;
		public float mouseInputY_Smooth;
		
		public InputSettings () {}
	}
	
	/// <summary>
	/// Holds follow height, angles, damping and occlusion step values, with no logic of its own.
	/// </summary>
	public class FollowSettings {
		
		public float height;
		public float yawAngle;
		public float pitchAngle;
		public float rotationDamping;
		public float heightDamping;
		public float DistanceSmooth;
		public float DistanceResumeSmooth;
		public float OcclusionDistanceStep;
		public float OcclusionHeightModifier;
		
		public FollowSettings() {}
	}
	
	#endregion Public Classes [Extended Interface]
}
