using UnityEngine;
using System;

public class Info_web : MonoBehaviour {
	private	bool hasOpened;
	void OnSelectionChange(String val) {
		
		// The first selection change is swallowed, which keeps the selection that fires on setup
		// from opening a page.
		if(!hasOpened){
			
			hasOpened = true;
			return;
			
		}
		
		switch (val)
		{
		case "You Here 1":
			// Every entry opens the same page, through JavaScript in the hosting web page only.
			gotoWebPage("window.open('http://www.norderel.com')");
			break; 
			
		case "You Here 2":
				
			gotoWebPage("window.open('http://www.norderel.com')");
			break; 
			
		case "You Here 3":
				
			gotoWebPage("window.open('http://www.norderel.com')");
			break;
			
		case "You Here 4":
				
			gotoWebPage("window.open('http://www.norderel.com')");
			break; 
			
		case "You Here 5":
				
			gotoWebPage("window.open('http://www.norderel.com')");
			break; 
			
		case "You Here 6":
				
			gotoWebPage("window.open('http://www.norderel.com')");
			break; 
			
		default:
			break;     
		}                    
	}
	
	void gotoWebPage(String pageName) {
		Application.ExternalEval(pageName);
	}
}
