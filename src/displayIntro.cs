/*
 * Shows a timed sequence of on-screen captions with fades, then destroys its own GameObject. Start
 * is a coroutine that changes the text and sets textFade, the alpha target. Update eases the text
 * material's alpha toward that target on every frame. Each caption fades out for 1 second, is
 * replaced, and is held for 4 or 6 seconds. The whole run takes about 89 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class displayIntro : MonoBehaviour
{

	public GUIText _guiText;
	private float textFade;

	// Use this for initialization
	private IEnumerator Start ()
	{
		_guiText.alignment = TextAlignment.Center;
		_guiText.transform.position = new Vector3(0.5f, .22f, 0.2f);
		_guiText.material.color = new Color(_guiText.material.color.b,_guiText.material.color.g, _guiText.material.color.b, textFade);
		_guiText.fontStyle = FontStyle.Bold;
		_guiText.fontSize = 24;
		// Color.white has full alpha, but textFade is still 0, so the text fades out during the
		// first one-second wait.
		_guiText.material.color = Color.white;
		
		// Each change of textFade depends on Update to animate it; the one-second waits only give
		// the fade time before the text is swapped.
		yield return new WaitForSeconds (1);
		_guiText.text = "...Welcome...";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "This App is under construction";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Check back for frequent updates";
		textFade = 1;
		yield return new WaitForSeconds (4);
		
		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "HQ Version? Download for PC at www.game-downloads.example";
		textFade = 1;
		yield return new WaitForSeconds (4);
		
		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "...Welcome to Aspen...";
		textFade = 1;
		yield return new WaitForSeconds (4);
				
		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Press the 'Controls Button'...";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Use your WASD Arrow Keys with Mouse";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "To fly lower press & hold your 'E' key";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "To fly higher, press & hold your 'Q' key ";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "You can use combinations of these keys";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "To rotate the camera keep pressing the 'C' key";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Click the 'Avatars' button or 1-thru-6 keys";
		textFade = 1;
		yield return new WaitForSeconds (4);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Walk or snowboard mode press your 'F' key";
		textFade = 1;
		yield return new WaitForSeconds (6);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Try the other buttons above for information";
		textFade = 1;
		yield return new WaitForSeconds (6);

		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Press your 'Esc' key For the credits";
		textFade = 1;
		yield return new WaitForSeconds (6);


		textFade = 0;
		yield return new WaitForSeconds (1);
		_guiText.text = "Have FUN!";
		textFade = 1;
		yield return new WaitForSeconds (6);
		textFade = 0;
		yield return new WaitForSeconds (1);
		// Destroying the GameObject also ends Update, so the fading stops along with the captions.
		Destroy (this.gameObject);
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Each frame closes 5 × deltaTime of the remaining alpha gap, so after one second only
		// about e^-5, under 1%, is left.
		_guiText.material.color = Color.Lerp (_guiText.material.color, new Color(_guiText.material.color.r,_guiText.material.color.g, _guiText.material.color.b, textFade), 5 * Time.deltaTime);
	}
}
