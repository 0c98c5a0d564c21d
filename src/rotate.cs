using UnityEngine;

/// <summary>
/// Spins its transform by rotateSpeedX and rotateSpeedY degrees a second about X and Y. The
/// helicopter sets the speeds from setSpeedX, setSpeedY and rotateMultiplier as the throttle changes.
/// </summary>
public class rotate : MonoBehaviour
{
	public float setSpeedX;
	public float setSpeedY;
	public float rotateMultiplier = 1f;
	public float rotateSpeedX;
	public float rotateSpeedY;

	// Update is called once per frame
	void Update ()
	{
		transform.Rotate (new Vector3 (rotateSpeedX * Time.deltaTime, rotateSpeedY * Time.deltaTime, 0));
	}
}
