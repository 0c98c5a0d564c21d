/*
 * Shows a full-screen splash image with a timed progress bar, then removes its own object. Start
 * fixes the start and end times, OnGUI draws each frame and destroys the object once the end time
 * passes, and GetProgressBarWidth turns elapsed time into bar width.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{

	private float startTime;
	private float endTime;
	private bool hasStarted;

	public Texture2D splashScreen;
	public Texture2D progressBar_Overlay;
	public Texture2D progressBar;
	
	public float splash_Delay = 5.0f;
	public Rect progressBar_Rect = new Rect(603, 407.5f, 545, 12.5f);
	
	void Start ()
	{
		startTime = Time.time;
		// The end time is fixed here, so changing splash_Delay afterwards does not move it.
		endTime = Time.time + splash_Delay;
		hasStarted = true;
		
		if(splashScreen == null)
		{
			Debug.LogError("The splash screen has not been assigned!");
			Destroy(gameObject);
		}
	}
	
	
	void OnGUI()
	{
		if(hasStarted && splashScreen != null)
		{
			if(splashScreen != null)
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), splashScreen);
				
			if(progressBar_Overlay != null && progressBar != null)
			{
				// The fill is drawn first so the full-width overlay texture lands on top of it.
				GUI.DrawTexture(new Rect(progressBar_Rect.xMin * Menu.Instance.ResolutionFactor.x, 
					progressBar_Rect.yMin * Menu.Instance.ResolutionFactor.y, 
					GetProgressBarWidth() * Menu.Instance.ResolutionFactor.x,
					progressBar_Rect.height * Menu.Instance.ResolutionFactor.y), progressBar);
				
				GUI.DrawTexture(new Rect(progressBar_Rect.xMin * Menu.Instance.ResolutionFactor.x, 
					progressBar_Rect.yMin * Menu.Instance.ResolutionFactor.y, 
					progressBar_Rect.width * Menu.Instance.ResolutionFactor.x,
					progressBar_Rect.height * Menu.Instance.ResolutionFactor.y), progressBar_Overlay);
			}
			
			if(Time.time >= endTime)
			{
				Destroy(gameObject);
			}
		}
	}
	
	float GetProgressBarWidth()
	{
		float percent = Time.time - startTime;
		float total = endTime - startTime;
		
		// Elapsed over total seconds scales the width, e.g. 2.5 of 5 seconds gives 545 * 0.5 =
		// 272.5.
		float currentWidth = progressBar_Rect.width * (percent / total);
		
		return (Mathf.Clamp(currentWidth, 0, progressBar_Rect.width));
	}
}
