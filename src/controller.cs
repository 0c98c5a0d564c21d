/*
 * Base component whose protected inputUpdate fills axis fields for subclasses. Off iPhone it reads
 * the axes and toggles a rising credits text on Escape; on iPhone nothing is read, so the fields
 * keep their last values before the clamp.
 */
using System;
using UnityEngine;

public class controller : MonoBehaviour
{
	#region Protected Fields
	
	protected float inputX;
	protected float inputY;
	
	protected float mouseX;
	protected float mouseY;

	protected float throttle;
	
	protected float altitude;

	private Boolean isCredits = false;
	GameObject creditsText;
	#endregion

	#region Public Methods (or other Class Members)
	//this function handles the behavior of the credits menu
	protected void doCredits(){
		if(isCredits){
			isCredits = false;
			Destroy (creditsText);
		}else{
			isCredits = true;
			creditsText = new GameObject("credits");
			GUIText creditsOutput = creditsText.AddComponent<GUIText>();
			
			//load up a text file from the resouces directory
			TextAsset textSet = (TextAsset)Resources.Load("credits");
			creditsOutput.material.color = Color.white;
			creditsOutput.fontStyle = FontStyle.Bold;
			creditsOutput.text = textSet.text;
			
			creditsText.transform.position = new Vector3(.2f,0,15);
		}
	}
	
	protected void inputUpdate() {
		if(Application.platform == RuntimePlatform.IPhonePlayer){
		}else{
			// Two axes are summed, so inputX can reach 2 before the clamp below reduces it to 1.
			inputX = Input.GetAxis("Horizontal2") + Input.GetAxis("Horizontal");
			inputY = Input.GetAxis("Vertical2");
			mouseX = Input.GetAxis("mouse_horizontal");
			mouseY = Input.GetAxis("mouse_vertical");
			altitude = Input.GetAxis("Altitude");
			throttle = Input.GetAxis("Vertical");
			
			if(Input.GetKeyDown(KeyCode.Escape)){
				doCredits();
			}
			
			// Unity's object truth test is false once the credits object is destroyed, so
			// scrolling stops after the toggle-off.
			if(creditsText){
				creditsText.transform.Translate(new Vector3(0,0.1f*Time.deltaTime,0));
			}
		}
		
		
		
		inputX = Mathf.Clamp(inputX, -1f, 1f);
		inputY = Mathf.Clamp(inputY, -1f, 1f);
	}
	#endregion
	
}
