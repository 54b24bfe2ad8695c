/*
 * Fires a stud projectile during the ship's fly-in animation. Start adds an AnimationEvent that
 * calls SpawnStud 2.5 seconds into the clip. SpawnStud creates the stud at startObj, and a
 * repeating UpdateStud moves it toward a point one unit above endObj. The stud is destroyed and
 * the updates stop once it comes within 0.5 units of that point.
 */
using UnityEngine;

public class ShipFlyInShot : MonoBehaviour {

	public GameObject startObj;
	public GameObject endObj;
	GameObject shotStud;
	Vector3 shotDirection;
	// Use this for initialization
	void Start () {
		AnimationEvent anim = new AnimationEvent();
		anim.functionName = "SpawnStud";
		anim.time = 30/12f;
		animation.clip.AddEvent(anim);
	}
	void SpawnStud(){
		shotStud = (GameObject)Instantiate(Resources.Load("Studs/stud-shot"));
		
		shotStud.transform.localScale *= 3;
		shotStud.transform.position = startObj.transform.position;
		
		foreach(Renderer rend in shotStud.GetComponentsInChildren<Renderer>()){
			rend.gameObject.layer = LayerMask.NameToLayer("OverUI");
		}
		
		InvokeRepeating("UpdateStud",0,0.03333f);
		
		// Aims at the point one unit above endObj, which matches the arrival check in UpdateStud.
		shotDirection = endObj.transform.position - (shotStud.transform.position - Vector3.up);
		shotDirection.Normalize();
	}
	
	void UpdateStud(){
		
		// Moves 25 units per second at the 0.03333-second tick.
		shotStud.transform.position += shotDirection * 0.03333f * 25;
		
		if(Vector3.Distance(shotStud.transform.position,endObj.transform.position + Vector3.up) < 0.5f){
			Destroy(shotStud);
			CancelInvoke("UpdateStud");
		}
	}
}
