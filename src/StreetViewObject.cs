/*
 * Makes a marker object that grows with the avatar's distance so it stays visible from afar, and
 * opens its Street View link when a player-tagged collider enters its trigger. Start stores the
 * scalable object's starting scale and position, then casts rays to find how far its top rises at
 * maximum scale. It also turns this object's box collider into a trigger and moves the object onto
 * a user layer that ignores Default. FixedUpdate then blends scale and position between the start
 * and maximum states every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class StreetViewObject : MonoBehaviour
{
	private float curScale;
	public GameObject scalableObject;
	public string streetViewURL;
	public float scale_MinDistance = 10f;
	public float scale_MaxDistance = 250f;
	public Vector3 scale_Maximum = new Vector3(25f,25f,25f);

	private Vector3 scale_Start;
	private Vector3 position_Start;
	private Vector3 position_Scaled;
	private float nextReuseTime;
	private float avatarDistance;

	// Use this for initialization
	private void Start ()
	{
		scale_Start = scalableObject.transform.localScale;
		position_Start = scalableObject.transform.position;
		// Needs scale_Start and position_Start already stored, because it restores that scale and
		// derives position_Scaled from that position.
		calculateHeightAtMaxScale ();
		GetComponent<Collider>().isTrigger = true;
		// Layers 0 to 7 are Unity's built-in layers, so only objects left on one of them are
		// moved. If getSVOLayer returns 0, the object stays on Default and the next check skips
		// the collision setup.
		if (gameObject.layer < 8) {
			gameObject.layer = getSVOLayer ();
		}
		if (gameObject.layer > 7) {
			Physics.IgnoreLayerCollision (gameObject.layer, LayerMask.NameToLayer ("Default"));
		}
	}

	private int getSVOLayer ()
	{
		int svoLayer = LayerMask.NameToLayer ("Street View Object");

		if (svoLayer == -1) {
			// Setting i to 99 ends the loop at the first unnamed user layer, so the lowest free
			// index is used; the layer is not given a name.
			for (int i = 8; i < 32; i++) {
				if (LayerMask.LayerToName (i) == string.Empty) {
					svoLayer = i;
					i = 99;
				}
			}
		}

		if (svoLayer == -1) 
		{
			Debug.LogError ("There are no free layers. You must manually create and set the layer to Street View Object, for this object. (" + gameObject.name +")");
			return 0;
		}

		return svoLayer;
	}

	private void FixedUpdate ()
	{
		// Reads selection.Instance.currentAvatar on every physics step, so that avatar must exist
		// from the first step on.
		avatarDistance = Vector3.Distance (selection.Instance.currentAvatar.transform.position, scalableObject.transform.position);

		if (avatarDistance < scale_MinDistance) {
			scalableObject.transform.localScale = scale_Start;
			scalableObject.transform.position = position_Start;
		} else if (avatarDistance > scale_MinDistance && avatarDistance < scale_MaxDistance) {
			// Distance 130 with the defaults gives 120 / 240 = 0.5, halfway between start and
			// maximum.
			curScale = (avatarDistance - scale_MinDistance) / (scale_MaxDistance - scale_MinDistance);
			scalableObject.transform.localScale = Vector3.Lerp (scale_Start, scale_Maximum, curScale);
			scalableObject.transform.position = Vector3.Lerp (position_Start, position_Scaled, curScale);
		} else {
			scalableObject.transform.localScale = scale_Maximum;
			scalableObject.transform.position = position_Scaled;
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		// The tag is matched as a substring, so any tag containing "Player" counts; nextReuseTime
		// starts at 0 and then blocks repeat opens for 10 seconds.
		if (other.transform.tag.Contains ("Player") && Time.time > nextReuseTime) {
			nextReuseTime = Time.time + 10f;
			openURL ();
		}
	}

	/// <summary>
	/// Adds a temporary BoxCollider, sized like this object's own, when the scalable object has no
	/// collider, so the downward rays can hit it. The first hit marks the top at start scale and
	/// the second marks it at maximum scale; their distance becomes the lift stored in
	/// position_Scaled. If either ray misses, the lift stays 0, and the start scale is restored in
	/// every case.
	/// </summary>
	private void calculateHeightAtMaxScale ()
	{
		BoxCollider c_CollCache = null;

		if (scalableObject.GetComponent<Collider>() == null) {
			c_CollCache = scalableObject.AddComponent<BoxCollider>();
			c_CollCache.size = gameObject.GetComponent<BoxCollider>().size;
  		}

		float c_HeightDiff = 0f;
		RaycastHit c_Hit;
    
		if (Physics.Raycast (new Ray (new Vector3 (scalableObject.transform.position.x, scalableObject.transform.position.y + 100f,scalableObject.transform.position.z), -Vector3.up), out c_Hit, 10000f)) {
			Vector3 c_HitCache = c_Hit.point;
			scalableObject.transform.localScale = scale_Maximum;
            if (Physics.Raycast (new Ray (new Vector3 (scalableObject.transform.position.x, scalableObject.transform.position.y + 100f, scalableObject.transform.position.z), -Vector3.up), out c_Hit, 10000f)) {
                c_HeightDiff = Vector3.Distance (c_HitCache, c_Hit.point);
            }
       }

		if (c_CollCache != null) {
			Destroy (c_CollCache);
		}

		scalableObject.transform.localScale = scale_Start;
		position_Scaled = new Vector3 (position_Start.x, position_Start.y + c_HeightDiff, position_Start.z);
	}

	private void openURL ()
	{
		if (Application.isWebPlayer) {
		    // Escapes backslashes before single quotes so the URL fits inside the quoted
		    // JavaScript string. For example it's becomes it\'s, and the backslash added there is
		    // not doubled again; a null URL becomes empty.
		    string safeURL = (streetViewURL ?? string.Empty).Replace ("\\", "\\\\").Replace ("'", "\\'");
		    Application.ExternalEval (
		        "window.open('" + safeURL + "','NordeRel')"
		        );
		} else {
		    Application.OpenURL (streetViewURL);
		}
	}
}
