using UnityEngine;

//A cut scene: fades in, and after its length or on a click fades out into the level selected
public class CutSceneUI : MonoBehaviour {
	
	public GreyFade fade;
	public float length = 6;
	bool leaving = false;
	
	void Start () {
		fade.ShowObj();
		fade.StartFadeOutObj();
		Invoke("FadeOut", length);
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0)) FadeOut();
	}
	
	void FadeOut () {
		if(leaving) return;
		leaving = true;
		CancelInvoke("FadeOut");
		fade.StartFadeInObj();
		Invoke("LoadSelectedLevel", 1);
	}
	
	void LoadSelectedLevel () {
		Debug.Log("Loading " + LevelSelectUI.selectedLevel);
		Application.LoadLevel(LevelSelectUI.selectedLevel);
	}
}
