using UnityEngine;

//The two rows of ten energy bars on the bottom bar: each side's share of the ships
public class EnergyBarController : MonoBehaviour {
	
	static EnergyBarController controller;
	
	public GameObject[] barsJedi = new GameObject[10];
	public GameObject[] barsDarkSide = new GameObject[10];
	
	public static void SetUpStatic () {
		if(controller != null) return;
		GameObject go = GameObject.Find("EnergyBars");
		if(go != null) controller = go.GetComponent<EnergyBarController>();
	}
	
	public static void UpdateEnergyBarsFactionStatic (int jedi, int darkSide) {
		if(controller == null) return;
		controller.UpdateBars(controller.barsJedi, jedi);
		controller.UpdateBars(controller.barsDarkSide, darkSide);
	}
	
	void UpdateBars (GameObject[] bars, int lit) {
		for(int i = 0; i < bars.Length; i++) {
			bars[i].renderer.enabled = i < lit;
		}
	}
}
