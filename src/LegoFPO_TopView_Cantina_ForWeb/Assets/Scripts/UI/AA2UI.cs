/*
 * Plays a timed intro sequence built entirely from string-named `Invoke`/`InvokeRepeating` calls
 * on this component. The advert cube slides in, turns in bursts, slides out and is blown apart,
 * and then a web address image fades in. The screen then fades to black, the music fades, and the
 * scene named by the static `loadLevel` loads. A mouse click at any time jumps straight to that
 * fade-out. Method names in the invoke strings must match the methods exactly, or the step
 * silently never runs.
 */
using UnityEngine;

public class AA2UI : MonoBehaviour {
	
	public static string loadLevel = "levelSelect";
	
	public GreyFade fade;
	
	public GameObject advertCube;
	
	public Explosion[] expArray;
	public Explosion[] expArray2;
	
	UISprite legoUrl;
 
 	private string currentInvoke = "ZoomIn";
	
	/// <summary>
	/// Timeline in scaled seconds: fade-in and zoom-in start at 0.0333, rotation bursts at 2.5,
	/// zoom-out at 11.5 and explosions at 12. The automatic fade-out follows at 12 + 0.2 + 4.6 =
	/// 16.8.
	/// </summary>
	void Start () {
		AudioHelper.SetUp();
		Invoke("FadeIn", 0.0333f);
		AudioHelper.SetUp();
		InvokeRepeating("ZoomIn", 0.0333f, 0.0333f);
		Invoke("StartRotOne", 2.5f);
		Invoke("StopRotOne", 9.5333f);
		InvokeRepeating("ZoomOut", 11.5f, 0.0333f);
		Invoke("Explode", 12f);
		
		OptionsScreensUI.optionsScreensUI.DrawBorders(0, false);
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			FadeOut();
		}
	}
	
	/// <summary>
	/// Each burst calls RotateLeft about 48 times (1.5958 / 0.0333) and re-arms itself 2.5 s later.
	/// Bursts therefore start at 2.5, 5.0 and 7.5, and StopRotOne at 9.5333 cancels the one pending
	/// for 10.0.
	/// </summary>
	void StartRotOne()
	{
		InvokeRepeating ("RotateLeft", 0.0333f, 0.0333f);
		Invoke ("CancelRotateLeft", 1.5958f);
		Invoke ("StartRotOne", 2.5f);
	}
	
	void StopRotOne()
	{
		CancelInvoke("StartRotOne");
	}
	
	void ZoomIn()
	{
		// Each tick closes 6.66% of the remaining gap to x = -3. Lerp only approaches the target,
		// so the loop stops once x passes -2.95 instead of waiting for exactly -3.
		advertCube.transform.position = Vector3.Lerp(advertCube.transform.position, new Vector3(-3f, 0, 0), 0.0666f);
      	if (advertCube.transform.position.x < -2.95f)
      	{
          	CancelInvoke("ZoomIn");
      	}      
	}
	
	void RotateLeft()
	{
		advertCube.transform.RotateAround(Vector3.up, 0.0333f);
	}
	
	void RotateRight()
	{
		advertCube.transform.RotateAround(Vector3.up, -0.0333f);
	}
	
	void RotateUp()
	{
		advertCube.transform.RotateAround(Vector3.left, 0.0333f);
	}
	
	void RotateDown()
	{
		advertCube.transform.RotateAround(Vector3.left, -0.0333f);
	}
	
	void CancelRotateLeft()
	{
		CancelInvoke("RotateLeft");
	}
	
	void CancelRotateUp()
	{
		CancelInvoke("RotateUp");
	}
	
	void CancelRotateDown()
	{
		CancelInvoke("RotateDown");
	}
	
	/// <summary>
	/// Has no stop condition of its own; it keeps running until DestroyGameObject cancels it.
	/// </summary>
	void ZoomOut()
	{
		advertCube.transform.position = Vector3.Lerp(advertCube.transform.position, new Vector3(10f, 0, 0), 0.1332f);
	}
	
	void Explode()
	{
		foreach(Explosion expItem in expArray2)
		{
			expItem.Explode();
		}
		// The second explosion set and the cube's removal follow 0.2 s after the first set.
		Invoke("DestroyGameObject", 0.2f);
	}
	
	void DestroyGameObject()
	{
		foreach(Explosion expItem in expArray)
		{
			expItem.Explode();
		}
		Invoke ("FadeOut", 4.6f);
		Destroy(advertCube);
		CancelInvoke("ZoomIn");
		CancelInvoke("RotateLeft");
		CancelInvoke("ZoomOut");
		LegoUrl();
	}
	
	void LegoUrl()
	{
		// Created only on the first call, so a second call cannot stack another image.
		if (legoUrl == null)
		{
			legoUrl = UIHelper.CreateImageCenter("lego-website-url-new.png");
			legoUrl.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
		}
	}
	
	void FadeIn()
	{
		fade.ShowObj();
		fade.StartFadeOutObj();
		AudioHelper.PlayMusic(5, false);
	}
	
	void FadeOut()
	{
		// Repeated clicks while a load is pending return here, so LoadLev and the music fade are
		// scheduled only once per pending load.
		if (IsInvoking("LoadLev"))
		{
			return;
		}
		fade.HideObj();
		fade.StartFadeInObj();
		if (legoUrl != null)
		{
			legoUrl.alphaTo(0.5f, 0, Easing.Linear.easeIn);
		}
		Invoke("LoadLev", 1.5f);
		InvokeRepeating("FadeOutMusic", 0.0333f, 0.0333f);
	}
	
	void FadeOutMusic()
	{
		Debug.Log("Fading");
		AudioHelper.FadeMusic(0.0333f);
	}
	
	void LoadLev()
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(loadLevel);
	}
}
