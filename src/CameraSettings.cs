/*
 * At start, picks a CameraPreset and starting distance for this object, from its tag when
 * autoDefinePreset is set, and hands them to the CameraController singleton with this transform as
 * the look-at target. The same distance goes into current, desired and start distance before Reset
 * is called.
 */
using UnityEngine;

// This class defines the initial settings of the camera.
// I.e. What preset should the camera begin with.
public class CameraSettings : MonoBehaviour {
	
	public CameraPreset camPreset;
	
	public float camera_StartingDistance = 10.0f;
	
	public bool autoDefinePreset = true;
	
	
	private void Start() {
		
		if(autoDefinePreset){
			setCurrentPreset();
		}
		
		CameraController.Instance.curPreset = camPreset;
		CameraController.Instance.TargetLookAt = this.transform;
		
		CameraController.Instance.curDistance = camera_StartingDistance;
		CameraController.Instance.desiredDistance = camera_StartingDistance;
		CameraController.Instance.startDistance = camera_StartingDistance;
		CameraController.Instance.Reset();
		
	}
	
	/// <summary>
	/// Player_Aircraft gives Aircraft at 23, Player_Skier and Player_Bobsled give 7, and any other
	/// tag logs a warning and sets None at 15, overwriting the inspector values.
	/// </summary>
	private void setCurrentPreset(){
		
		switch(this.transform.tag)
		{
		case "Player_Aircraft":
			
			camPreset = CameraPreset.Aircraft;
			camera_StartingDistance = 23f;
			
			break;
			
		case "Player_Skier":
			
			camPreset = CameraPreset.Skier;
			camera_StartingDistance = 7f;
			
			break;
			
		case "Player_Bobsled":
			
			camPreset = CameraPreset.Bobsled;
			camera_StartingDistance = 7f;
			
			break;
		default:
			Debug.LogWarning(this.transform.name + " does not have an acceptable tag, to use to auto define preset feature. Adjusting the camera's settings to default.");
			camPreset = CameraPreset.None;
			camera_StartingDistance = 15.0f;
			
			break;
			
		}
	}
}
