/*
 * Makes an object wander around where it began. Each target is a random point at the start height,
 * within maxDist, reached at 1 unit per second while turning toward it. A new target is drawn once
 * within 0.1 units, and a collision replaces the target with one pushed along the contact normal.
 */
using UnityEngine;

public class FishMovements : MonoBehaviour
{
    public Vector3 startingPoint;
    public float maxDist;
    public Vector3 rndShift;

    // Use this for initialization
    void Start()
    {
        startingPoint = transform.position;

        rndShift = startingPoint + maxDist * Random.insideUnitSphere;
        // Resetting y keeps motion horizontal, so the target lies at most maxDist away in the
        // horizontal plane.
        rndShift.y = startingPoint.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(transform.position, rndShift) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, rndShift, Time.deltaTime);

            Quaternion newRotation = Quaternion.LookRotation(rndShift - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime);
        }
        else
        {
            rndShift = startingPoint + maxDist * Random.insideUnitSphere;
            rndShift.y = startingPoint.y;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collision");
        foreach (ContactPoint contact in collision.contacts)
        {
            // The target is computed around startingPoint. Only the last contact counts.
            rndShift = startingPoint + maxDist * contact.normal;
            rndShift.y = startingPoint.y;
        }
    }
}
