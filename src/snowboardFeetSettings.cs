/*
 * Leg IK for boarding: Start creates two helper objects under the hips' root, and
 * snowboardFeetUpdate, called each LateUpdate by SnowboardMovement, aims each hip at its foot
 * locator through its helper and snaps the feet onto the locators.
 */
using UnityEngine;

public class snowboardFeetSettings : MonoBehaviour {

private SnowboardMovement snowboardScript;
private bool isSnowboarding = false;

public Transform leftFootLocator;
public Transform rightFootLocator;

public Transform leftHip, rightHip;
public Transform leftFoot, rightFoot;
public Vector3 leftLegRotationOffset = new Vector3(90,90,0);
public Vector3 rightLegRotationOffset = new Vector3(-90,90,0);

private GameObject relativeLeftHip, relativeRightHip;

void Start(){
	//Get controller script
	snowboardScript = transform.root.GetComponent<SnowboardMovement>();
	
	//Create relativeLeftHip object
	relativeLeftHip = new GameObject("relativeLeftHip");
	relativeLeftHip.transform.parent = leftHip.root;
	relativeLeftHip.transform.localPosition = Vector3.zero;
	
	//Create relativeRightHip object
	relativeRightHip = new GameObject("relativeRightHip");
	relativeRightHip.transform.parent = rightHip.root;
	relativeRightHip.transform.localPosition = Vector3.zero;
}

public void snowboardFeetUpdate(){
	isSnowboarding = snowboardScript.isBoarding;
	
	if(isSnowboarding){
		//Look At IK for left leg
		relativeLeftHip.transform.parent = leftHip.root;
		relativeLeftHip.transform.LookAt(leftFootLocator);
		
		leftHip.rotation = Quaternion.identity;
		// The offset turns the helper's facing rotation into the leg bone's axis.
		leftHip.rotation = relativeLeftHip.transform.rotation * Quaternion.Euler(leftLegRotationOffset);
		
		relativeLeftHip.transform.parent = leftHip;
		relativeLeftHip.transform.localPosition = Vector3.zero;
		
		//Look At IK for right leg
		relativeRightHip.transform.parent = rightHip.root;
		relativeRightHip.transform.LookAt(rightFootLocator);
		
		rightHip.rotation = Quaternion.identity;
		rightHip.rotation = relativeRightHip.transform.rotation * Quaternion.Euler(rightLegRotationOffset);
		
		relativeRightHip.transform.parent = rightHip;
		relativeRightHip.transform.localPosition = Vector3.zero;
		
		//Align feet with snowboard
		leftFoot.position = leftFootLocator.position;
		leftFoot.rotation = leftFootLocator.rotation;
		
		rightFoot.position = rightFootLocator.position;
		rightFoot.rotation = rightFootLocator.rotation;
	}
}

}
