/*
 * Crashes a helicopter when an impact's relative speed exceeds collisionCrashThreshold. It removes
 * the flight script from the "Helicopter" child and lets the body fall under gravity. Each listed
 * body part is detached, stripped of its rotor and vehicle scripts, and given a solid rigid body.
 * Explosion and fire effects are spawned and a crash message is shown, then the script removes
 * itself so the crash runs once.
 */
using UnityEngine;
using System.Collections.Generic;

public class helicopterCollision : MonoBehaviour
{

	helicopter chopperScript;
	Rigidbody chopperRigid;

	public GameObject explosionFX;
	public GameObject fireFX;

	public float collisionCrashThreshold = 10f;
	public List<GameObject> bodyParts = new List<GameObject>();



	// Use this for initialization
	void Start ()
	{
		chopperScript = transform.Find ("Helicopter").gameObject.GetComponent<helicopter> ();
		chopperRigid = this.gameObject.GetComponent<Rigidbody> ();
	}
	
	void OnCollisionEnter (Collision collision)
	{
		Debug.Log ("collision speed: " + collision.relativeVelocity.magnitude);
		if (collision.relativeVelocity.magnitude > collisionCrashThreshold) {
			Destroy (chopperScript);
			chopperRigid.useGravity = true;

			foreach (GameObject part in bodyParts) {
				part.transform.parent = null;

				if (part.GetComponent<rotate> ()) {
					Destroy (part.GetComponent<rotate> ());
				}
				if (part.GetComponent<helicopter> ()) {
					Destroy (part.GetComponent<helicopter> ());
				}
				if (part.GetComponent<bobsled> ()) {
					Destroy (part.GetComponent<bobsled> ());
				}
				// Every part ends up with a Rigidbody and a non-trigger BoxCollider, so it falls
				// and collides instead of floating.
				if (!part.GetComponent<Rigidbody> ()) {
					part.AddComponent<Rigidbody> ();
				}
				if (!part.GetComponent<BoxCollider> ()) {
					part.AddComponent<BoxCollider> ();
				}

				part.GetComponent<BoxCollider> ().isTrigger = false;

				if (part.GetComponent<AudioSource> ()) {
					part.GetComponent<AudioSource> ().Stop ();
				}
			}

			if (explosionFX) {
				Instantiate (explosionFX, this.transform.position, Quaternion.identity);
			}
			
			if (fireFX) {
				GameObject obj = Instantiate (fireFX, this.transform.position, Quaternion.identity) as GameObject;
				// The fire is parented to the wreck so it follows it as it falls.
				obj.transform.parent = this.transform;
			}
			chopperScript.GetComponent<AudioSource> ().Stop ();

			GameObject crashText = new GameObject ("crashText");
			crashText.transform.position = new Vector3 (.5f, .4f, 15f);
			GUIText txt = crashText.AddComponent<GUIText>();
			txt.text = "Bummer... That hurt... \nMight as well try again. Pick a new avatar..... \nYou will do better the next time !";
			txt.alignment = TextAlignment.Center;
			txt.anchor = TextAnchor.MiddleCenter;
			txt.fontSize = 24;
			txt.fontStyle = FontStyle.Bold;

			Destroy (this);
		}
	}
}
