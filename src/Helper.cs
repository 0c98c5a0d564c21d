using UnityEngine;

/// <summary>
/// Camera helpers: angle clamping and the corners of the main camera's near clip plane.
/// </summary>
public static class Helper {
	
	public struct ClipPlanePoints {
		public Vector3 UpperLeft;
		public Vector3 UpperRight;
		public Vector3 LowerLeft;
		public Vector3 LowerRight;
	}
	
	// Brings the angle into -360..360, then clamps it between min and max.
	public static float ClampAngle(float angle, float min, float max) {
		
		while (angle < -360f || angle > 360f) {
			if (angle < -360f)
				angle += 360f;
			if (angle > 360f)
				angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
	
	// The four corners of the main camera's near clip rectangle, placed at pos with the camera's
	// rotation.
	public static ClipPlanePoints ClipPlaneAtNear(Vector3 pos) {
		
		ClipPlanePoints clipPlanePoints = new ClipPlanePoints();
		
		Transform cameraTransform = Camera.main.transform;
		float distance = Camera.main.nearClipPlane;
		float height = distance * Mathf.Tan(Camera.main.fieldOfView / 2f * Mathf.Deg2Rad);
		float width = height * Camera.main.aspect;
		Vector3 center = pos + cameraTransform.forward * distance;
		
		clipPlanePoints.UpperLeft = center - cameraTransform.right * width + cameraTransform.up * height;
		clipPlanePoints.UpperRight = center + cameraTransform.right * width + cameraTransform.up * height;
		clipPlanePoints.LowerLeft = center - cameraTransform.right * width - cameraTransform.up * height;
		clipPlanePoints.LowerRight = center + cameraTransform.right * width - cameraTransform.up * height;
		
		return clipPlanePoints;
	}
}
