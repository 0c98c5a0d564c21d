/*
 * Opens a page for each entry of a site menu: OnSelectionChange skips its first notification, then
 * maps the six known labels to fixed addresses, opening them with window.open in the hosting page
 * for a web-player build and with Application.OpenURL elsewhere; other labels, and null, fall to
 * the default and do nothing.
 */
using UnityEngine;
using System;

public class Norderel_web : MonoBehaviour {
	/// <summary>
	/// Becomes true on the first call and stays true for the component's lifetime.
	/// </summary>
	private	bool hasOpened;
	void OnSelectionChange(String val) {
		
		if(!hasOpened){
			
			hasOpened = true;
			return;
			
		}
		
		switch (val)
		{
		case "Home":
			
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.norderel.com')");
			}else{
				
				Application.OpenURL("http://www.norderel.com");
				
			}
			
			break; 
			
		case "About":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.norderel.com/About_NordeRel.htm')");
			}else{
				
				Application.OpenURL("http://www.norderel.com/About_NordeRel.htm");
				
			}
			
			break; 
			
		case "Services":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.norderel.com/NordeRel_Services.htm')");
			}else{
				
				Application.OpenURL("http://www.norderel.com/NordeRel_Services.htm");
				
			}
			
			break; 
			
		case "Videos":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.norderel.com/NordeRel_Videos.htm')");
			}else{
				
				Application.OpenURL("http://www.norderel.com/NordeRel_Videos.htm");
				
			}
			
			break; 
			
		case "Demos":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.norderel.com/NordeRel_Download.htm')");
			}else{
				
				Application.OpenURL("http://www.norderel.com/NordeRel_Download.htm");
				
			}
			
			break; 
			
		case "Contact":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.norderel.com/Contact_NordeRel.htm')");
			}else{
				
				Application.OpenURL("http://www.norderel.com/Contact_NordeRel.htm");
				
			}
			
			break;
			
		default:
			break;     
		}                    
	}
	
	/// <summary>
	/// Passes pageName to the host page as script text, not as an address.
	/// </summary>
	void gotoWebPage(String pageName) {
		Application.ExternalEval(pageName);
	}
}
