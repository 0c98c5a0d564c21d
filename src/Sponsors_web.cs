/*
 * Opens a fixed page per sponsor entry: after skipping the first selection notification,
 * OnSelectionChange maps each Your Site label to an address and opens it in the hosting page with
 * window.open in a web-player build or with Application.OpenURL otherwise; labels outside the six
 * do nothing.
 */
using UnityEngine;
using System;

public class Sponsors_web : MonoBehaviour {
	/// <summary>
	/// Only the first notification per instance is skipped; the flag is never reset.
	/// </summary>
	private	bool hasOpened;
	void OnSelectionChange(String val) {
		
		if(!hasOpened){
			
			hasOpened = true;
			return;
			
		}
		
		switch (val)
		{
		// Your Site 1, 3, 4, 5 and 6 open the same address; only Your Site 2 opens a different
		// one.
		case "Your Site 1":
			
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p')");
			}else{
			
				Application.OpenURL("http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p");
				
			}
			
			break; 
			
		case "Your Site 2":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.instantstreetview.com/2ncfcqz1325jbz2k1zpez2u')");
			}else{
			
				Application.OpenURL("http://www.instantstreetview.com/2ncfcqz1325jbz2k1zpez2u");
				
			}
			
			break; 
			
		case "Your Site 3":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p')");
			}else{
			
				Application.OpenURL("http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p");
				
			}
			
			break;
			
		case "Your Site 4":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p')");
			}else{
			
				Application.OpenURL("http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p");
				
			}
			
			break; 
			
		case "Your Site 5":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p')");
			}else{
			
				Application.OpenURL("http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p");
				
			}
			
			break; 
			
		case "Your Site 6":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p')");
			}else{
			
				Application.OpenURL("http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p");
				
			}
			
			break; 
			
		default:
			break;     
		}                    
	}
	
	/// <summary>
	/// Evaluates its argument directly as script in the host page.
	/// </summary>
	void gotoWebPage(String pageName) {
		Application.ExternalEval(pageName);
	}
}
