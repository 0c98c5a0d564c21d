/*
 * Keeps a rig's bodies animated or loose: Start collects every child Rigidbody and Collider,
 * including its own, and makes them kinematic triggers. setRagdoll(true) switches them to falling,
 * solid physics, and works only once Start has filled the arrays.
 */
using UnityEngine;

public class ragdoll : MonoBehaviour
{
	private Rigidbody[] ragdollRigidbodys;
	private Collider[] ragdollColliders;
	public GameObject myGameObject;


	// Use this for initialization
	void Start ()
	{
		ragdollRigidbodys = this.gameObject.GetComponentsInChildren<Rigidbody> ();
		ragdollColliders = this.gameObject.GetComponentsInChildren<Collider> ();
		myGameObject = this.gameObject;
		setRagdoll (false);
	}
	
	public void setRagdoll (bool rag)
	{
		foreach (Rigidbody _rigidbody in ragdollRigidbodys) {
			_rigidbody.isKinematic = !rag;
			_rigidbody.useGravity = rag;
		}

		foreach (Collider coll in ragdollColliders) {
			coll.isTrigger = !rag;
		}
	}
}
