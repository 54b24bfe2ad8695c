/*
 * Parks each chunk below its home position, eases it toward a target every frame, and picks a side
 * when a shown chunk is clicked. Awake records the home positions and moves the chunks to hidden.
 * TweenInChunks and TweenOutChunks only change the targets and the selectable flag, so Update does
 * all the moving.
 */
using UnityEngine;

//The faction-select screen: a chunk for each side slides in; clicking one picks that side
public class HighlightCharacterUI : MonoBehaviour {
	
	public GameObject[] selectableChunks;
	public Vector3 hiddenOffset = new Vector3(0, -12, 0);
	public float tweenSpeed = 5;
	
	Vector3[] homePositions;
	Vector3[] targets;
	bool selectable = false;
	
	void Awake () {
		homePositions = new Vector3[selectableChunks.Length];
		targets = new Vector3[selectableChunks.Length];
		for(int i = 0; i < selectableChunks.Length; i++) {
			homePositions[i] = selectableChunks[i].transform.position;
			targets[i] = homePositions[i] + hiddenOffset;
			selectableChunks[i].transform.position = targets[i];
		}
	}
	
	public void TweenInChunks () {
		for(int i = 0; i < selectableChunks.Length; i++) {
			targets[i] = homePositions[i];
			selectableChunks[i].GetComponent<GameProgressUI>().UpdateCircle();
		}
		selectable = true;
	}
	
	public void TweenOutChunks () {
		for(int i = 0; i < selectableChunks.Length; i++) {
			targets[i] = homePositions[i] + hiddenOffset;
		}
		selectable = false;
	}
	
	void Update () {
		for(int i = 0; i < selectableChunks.Length; i++) {
			// Moves a fixed fraction, Time.deltaTime × tweenSpeed, of the remaining distance each
			// frame: at 60 fps about 8%, so a chunk slows as it nears its target.
			selectableChunks[i].transform.position = Vector3.Lerp(selectableChunks[i].transform.position, targets[i], Time.deltaTime * tweenSpeed);
		}
		
		if(!selectable || !Input.GetMouseButtonUp(0)) return;
		
		RaycastHit hit;
		if(!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) return;
		foreach(GameObject chunk in selectableChunks) {
			if(hit.collider.gameObject == chunk) {
				PickSide(chunk.GetComponent<GameProgressUI>().faction);
			}
		}
	}
	
	void PickSide (ShipSprite.Faction faction) {
		// Cleared first, so later clicks pick nothing until TweenInChunks runs again.
		selectable = false;
		InputHelper.inputFaction = faction;
		SaveHelper.faction = faction;
		TrackingHelper.LogCampaignPicked(faction);
		Debug.Log("Side picked " + faction);
		MenuUI.menuUI.SideScreenFadeStart();
	}
}
