using UnityEngine;

/// <summary>
/// Empty behaviour. Attaching it has no effect.
/// </summary>
public class wheelParticles : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
