/*
 * Loads the level-select ship prefab named for the player's faction and places it.
 */
using UnityEngine;

public class ShipLevelSelectBg : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		GameObject g = Instantiate(Resources.Load("ShipLevelSelect" + InputHelper.inputFaction.ToString())) as GameObject;
		g.transform.position = new Vector3(10.77302f, 0, 0);
		
	}
}
