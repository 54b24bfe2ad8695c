/*
 * Shows streaming progress for scene index 1 and moves into that scene once it has streamed.
 * Update scales the bar's z by the stream fraction until it reaches 1. It then shows the end
 * piece, fades the listed renderers every 0.0333 seconds and loads the scene one second later.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
	
	public static int bytesLoaded = 0;
	public Renderer[] renderersToFade;
	public GameObject progressBar;
	public GreyFade gFade;
	
	float percentageLoaded = 0;
	bool loaded = false;
	public GameObject endNub;
	
	public float fullScale = 10;
	void Start () {
		bytesLoaded = Application.streamedBytes;
		// The fade-in starts after 12/30 of a second, which is 0.4 seconds.
		Invoke("StartFadeIn",12/30f);
	}
	
	void StartFadeIn(){
		gFade.ShowObj();
		gFade.StartFadeOutObj();
	}
	
	void Update () {
		if(loaded)return;
		if(Application.GetStreamProgressForLevel(1) == 1f){
			
			endNub.active = true;
			Debug.Log("Level at index 1 has been fully streamed!");
			
			progressBar.transform.localScale = new Vector3(progressBar.transform.localScale.x,progressBar.transform.localScale.y,fullScale);
			
			Fadeout();
			
			// Set last so that the bar update and the fade start only once.
			loaded = true;
		}else{
			progressBar.transform.localScale = new Vector3(progressBar.transform.localScale.x,progressBar.transform.localScale.y,fullScale * Application.GetStreamProgressForLevel(1));
		}
	}
	
	void Fadeout(){
		InvokeRepeating("FadeoutUpdate",0.0333f,0.0333f);
		Invoke("SwitchLevel",1);
	}
	void FadeoutUpdate(){
		foreach(Renderer rend in renderersToFade){
			// Alpha drops by 0.04329 per tick; the one second before the switch holds about 30
			// ticks, about 1.3 in total, so the renderers reach full transparency.
			rend.material.color -= new Color(0,0,0,0.04329f);
		}
	}
	
	void SwitchLevel(){
		Application.LoadLevel(1);
	}
}
