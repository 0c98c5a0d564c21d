/*
 * Opens pages from a menu selection: OnSelectionChange discards the first notification it
 * receives, then opens the fixed address for Home, Tickets, Accommo's, Trail Map, Rentals or
 * Shopping, using window.open in the hosting page in a web-player build and Application.OpenURL on
 * other platforms. Any other label, including null, reaches the default case and nothing opens.
 */
using UnityEngine;
using System;

public class Whistler_web : MonoBehaviour {
	/// <summary>
	/// Set on the first call and never cleared.
	/// </summary>
	private	bool hasOpened;
	void OnSelectionChange(String val) {
		
		if(!hasOpened){
			
			hasOpened = true;
			return;
			
		}
		
		// Matching is exact and case-sensitive, so the apostrophe in Accommo's must match the menu
		// text.
		switch (val)
		{
		case "Home":
			
			// Application.isWebPlayer is checked on every selection, so the same component works
			// in web-player and standalone builds.
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.aspentalreria.com/')");
			}else{
				
				Application.OpenURL("http://www.aspentalreria.com/");
				
			}
			
			break; 
			
		case "Tickets":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.aspentalreria.com/en/plan-your-vacation/lift-tickets')");
			}else{
				
				Application.OpenURL("http://www.aspentalreria.com/en/plan-your-vacation/lift-tickets");
				
			}
			
			break; 
			
		case "Accommo's":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.allaspencolorado.com/?gclid=CM3oy6rYnrwCFa9FMgodfjsABw')");
			}else{
				
				Application.OpenURL("http://www.allaspencolorado.com/?gclid=CM3oy6rYnrwCFa9FMgodfjsABw");
				
			}
			
			break; 
			
		case "Trail Map":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('https://www.google.com/#q=aspen+trail+map')");
			}else{
				
				Application.OpenURL("https://www.google.com/#q=aspen+trail+map");
				
			}
			
			break; 
			
		case "Rentals":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.aspentalreria.com/plan-your-vacation/equipment-rentals-and-retail-shops')");
			}else{
				
				Application.OpenURL("http://www.aspentalreria.com/plan-your-vacation/equipment-rentals-and-retail-shops");
				
			}
			
			break; 
			
		case "Shopping":
				
			if(Application.isWebPlayer){
				Application.ExternalEval("window.open('http://www.aspentalreria.com/en/events-and-activities/in-town-fun/shopping')");
			}else{
				
				Application.OpenURL("http://www.aspentalreria.com/en/events-and-activities/in-town-fun/shopping");
				
			}
			
			break;
			
		default:
			break;     
		}                    
	}
}
