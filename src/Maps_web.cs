/*
 * Opens a web page for the chosen menu entry. OnSelectionChange gets the selected label, ignores
 * the first notification the component receives, and for each known label opens a fixed address,
 * through window.open evaluated in the hosting page in a web-player build or through
 * Application.OpenURL otherwise; unknown labels do nothing.
 */
using UnityEngine;
using System;

public class Maps_web : MonoBehaviour {
	/// <summary>
	/// Set by the first call and never cleared, so only the very first notification per instance is
	/// dropped, whatever its label.
	/// </summary>
	private	bool hasOpened;
	void OnSelectionChange(String val) {
		
		if(!hasOpened){
			
			hasOpened = true;
			return;
			
		}
		
		// Labels are matched by exact, case-sensitive string equality, so they must equal the
		// menu's entry text.
		switch (val)
		{
		case "Getting Here":
			
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.aspentalreria.com/en/plan-your-vacation/getting-here')");
			}else{
				
				Application.OpenURL("http://www.aspentalreria.com/en/plan-your-vacation/getting-here");
				
			}
			
			break; 
			
		case "Trail Map":
			
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.aspenpitkin.com/Departments/Parks-Trails-Open-Space/Trails/Trail-Map/')");
			}else{
				
				Application.OpenURL("http://www.aspenpitkin.com/Departments/Parks-Trails-Open-Space/Trails/Trail-Map/");
				
			}
			
			break; 
			
		case "Google":
			
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('https://maps.google.com/maps?q=aspen+google+map&ie=UTF-8&hq=&hnear=0x8740397cf7413c7d:0xc12b42dc782cf672,Aspen,+CO&gl=us&ei=JIbmUvKgOYPlyQHRmIHoDA&ved=0CCQQ8gEwAA')");
			}else{
				
				Application.OpenURL("https://maps.google.com/maps?q=aspen+google+map&ie=UTF-8&hq=&hnear=0x8740397cf7413c7d:0xc12b42dc782cf672,Aspen,+CO&gl=us&ei=JIbmUvKgOYPlyQHRmIHoDA&ved=0CCQQ8gEwAA");
				
			}
			
			break; 
			
		case "Biking":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.traillink.com/?gclid=CISY84bgnrwCFY8-MgodNSwAyA')");
			}else{
				
				Application.OpenURL("http://www.traillink.com/?gclid=CISY84bgnrwCFY8-MgodNSwAyA");
				
			}
			
			break;
			
		case "Village":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.aspenchamber.org/how-to-get-here/maps/')");
			}else{
				
				Application.OpenURL("http://www.aspenchamber.org/how-to-get-here/maps/");
				
			}
			
			break;
			
		case "3d Map":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('')");
			}else{
				
				Application.OpenURL("");
				
			}
			
			break;
			
		default:
			break;     
		}                    
	}
	
	/// <summary>
	/// Evaluates pageName itself as script in the hosting page, with no window.open wrapper.
	/// </summary>
	void gotoWebPage(String pageName) {
		Application.ExternalEval(pageName);
	}
}
