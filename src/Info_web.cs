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
			// Every entry opens the same page: through the hosting page's JavaScript in a web build,
			// through the system URL handler elsewhere.
			gotoWebPage("http://www.norderel.com");
			break; 
			
		case "You Here 2":
				
			gotoWebPage("http://www.norderel.com");
			break; 
			
		case "You Here 3":
				
			gotoWebPage("http://www.norderel.com");
			break;
			
		case "You Here 4":
				
			gotoWebPage("http://www.norderel.com");
			break; 
			
		case "You Here 5":
				
			gotoWebPage("http://www.norderel.com");
			break; 
			
		case "You Here 6":
				
			gotoWebPage("http://www.norderel.com");
			break; 
			
		default:
			break;     
		}                    
	}
	
	void gotoWebPage(String pageName) {
		if(Application.isWebPlayer){
			Application.ExternalEval("window.open('" + pageName + "')");
		}else{
			Application.OpenURL(pageName);
		}
	}
}
