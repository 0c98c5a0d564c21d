using UnityEngine;

public class Launch : MonoBehaviour {

	void OnGUI () {
        // Clear colour keeps the full-screen button invisible while it still takes clicks.
        GUI.color = Color.clear;    //make the whole display area (which is in this case the screen size) invisible.
	    if (GUI.Button (new Rect(0, 0,Screen.width, Screen.height), "")) {
			Application.LoadLevel("Whistler1");	//load the first level
	    }
                                }

}
