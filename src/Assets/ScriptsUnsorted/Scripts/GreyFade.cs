/*
 * Fades a renderer's material between clear and black at alpha lerpTo by changing alpha by 0.0333
 * about every 0.0333 seconds through InvokeRepeating. The static gFade lets other code drive one
 * registered instance, so the static wrappers need an Awake with addToStatic to have run first.
 */
using UnityEngine;

public class GreyFade : MonoBehaviour {
	
	public static GreyFade gFade;
	
	public bool startFadeIn;
	public bool startFadeOut;
	
	public float lerpTo = 0.7f;
	
	public bool addToStatic = true;
	
	// Use this for initialization
	void Awake()
	{
		// When several instances register, the last Awake wins.
		if(addToStatic)
			gFade = this;
		
		if(startFadeIn)
			StartFadeInObj();
		else if(startFadeOut)
			StartFadeOutObj();
	}
	
	public static void Hide()
	{
		gFade.HideObj();
	}
	
	public void HideObj()
	{
		renderer.material.color = new Color(0,0,0,0);
		renderer.enabled = false;
	}
	
	public static void Show()
	{
		gFade.ShowObj();
	}
	
	public void ShowObj()
	{
		renderer.enabled = true;
		renderer.material.color = new Color(0,0,0,lerpTo);
	}
	
	public static void StartFadeIn()
	{
		gFade.StartFadeInObj();
	}
	
	public void StartFadeInObj()
	{
		renderer.enabled = true;
		// Cancelling the opposite fade keeps two repeating calls from fighting over alpha.
		CancelInvoke("FadeOut");
		InvokeRepeating("FadeIn",0,0.0333f);
	}
	
	public void FadeIn()
	{
		// From alpha 0 with lerpTo 0.7, the 22nd step gives about 0.733 and clamps to 0.7.
		renderer.material.color += new Color(0,0,0,0.0333f);
		if(renderer.material.color.a > lerpTo)
		{
			renderer.material.color = new Color(0,0,0,lerpTo);
			CancelInvoke("FadeIn");
		}
	}
	
	public static void StartFadeOut()
	{
		gFade.StartFadeOutObj();
	}
	
	public void StartFadeOutObj()
	{
		CancelInvoke("FadeIn");
		InvokeRepeating("FadeOut",0,0.0333f);
	}
	
	public void FadeOut()
	{
		renderer.material.color -= new Color(0,0,0,0.0333f);
		// Below zero, alpha is clamped to 0 and the renderer is hidden.
		if(renderer.material.color.a < 0)
		{
			renderer.material.color = new Color(0,0,0,0);
			renderer.enabled = false;
			CancelInvoke("FadeOut");
		}
	}
}
