using UnityEngine;

//Shows the charge of the special weapon on the bottom bar: full at 1
public class SpecialWepIndicator : MonoBehaviour {
	
	public static float charge = 0;
	static SpecialWepIndicator indicator;
	
	public GameObject chargeBar;
	public GameObject readyObj;
	
	void Awake () {
		indicator = this;
		charge = 0;
	}
	
	void Update () {
		charge = Mathf.Clamp01(charge);
		chargeBar.transform.localScale = new Vector3(1, charge, 1);
		readyObj.renderer.enabled = charge >= 1;
	}
	
	public static void HideSpecialGameOver () {
		if(indicator == null) return;
		foreach(Renderer r in indicator.GetComponentsInChildren<Renderer>()) {
			r.enabled = false;
		}
		indicator.enabled = false;
	}
}
