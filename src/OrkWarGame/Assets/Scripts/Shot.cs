/*
 * Keeps a static pool of shots: CreatePool builds OBJECT_AMOUNT inactive copies of the Shot
 * prefab. Both GetFromPool overloads take a shot through Take and then set either a 3D or a sprite
 * target, returning null when the pool is empty. Update then moves the shot each frame until it
 * arrives or loses its target.
 */
using UnityEngine;
using System.Collections.Generic;

//A pooled shot: flies from a gun to its target. A killing shot that arrives while its target
//still flies makes the target explode; then the shot goes back to the pool.
public class Shot : MonoBehaviour {
	
	public static List<GameObject> objectPoolFree = new List<GameObject>();
	public static List<GameObject> objectPoolActive = new List<GameObject>();
	public static int OBJECT_AMOUNT = 40;
	
	public float hitDist = 0.1f;
	
	Ship3D target3D;
	ShipSprite targetSprite;
	bool kill;
	float speed;
	
	public static void CreatePool () {
		foreach(GameObject instance in objectPoolFree) {
			Destroy(instance);
		}
		foreach(GameObject instance in objectPoolActive) {
			Destroy(instance);
		}
		Clear();
		for(int i = 0; i < OBJECT_AMOUNT; i++) {
			GameObject go = Instantiate(Resources.Load("Shot")) as GameObject;
			go.active = false;
			objectPoolFree.Add(go);
		}
	}
	
	public static void Clear () {
		objectPoolFree = new List<GameObject>();
		objectPoolActive = new List<GameObject>();
	}
	
	public static GameObject GetFromPool (Vector3 pos, Ship3D from, Ship3D target, bool kill, float speed) {
		Shot shot = Take(pos, kill, speed);
		if(shot == null) return null;
		shot.target3D = target;
		return shot.gameObject;
	}
	
	public static GameObject GetFromPool (Vector3 pos, ShipSprite target, bool kill, float speed) {
		Shot shot = Take(pos, kill, speed);
		if(shot == null) return null;
		shot.targetSprite = target;
		return shot.gameObject;
	}
	
	static Shot Take (Vector3 pos, bool kill, float speed) {
		if(objectPoolFree.Count == 0) return null;
		GameObject go = objectPoolFree[0];
		objectPoolFree.RemoveAt(0);
		objectPoolActive.Add(go);
		go.transform.position = pos;
		go.active = true;
		Shot shot = go.GetComponent<Shot>();
		shot.kill = kill;
		shot.speed = speed;
		// Both targets are reset, so a reused shot never keeps the previous flight's target.
		shot.target3D = null;
		shot.targetSprite = null;
		return shot;
	}
	
	void Update () {
		Component target = target3D != null ? (Component)target3D : targetSprite;
		if(target == null || !target.gameObject.active) {
			ReturnToPool();
			return;
		}
		Vector3 to = target.transform.position - transform.position;
		float step = speed * Time.deltaTime;
		// The shot arrives once it is within one frame's step or hitDist, whichever is larger, so
		// it cannot overshoot. At speed 10 and 0.02 s a frame, the step is 0.2, which beats
		// hitDist 0.1.
		if(to.magnitude <= Mathf.Max(step, hitDist)) {
			Arrive();
			return;
		}
		transform.position += to.normalized * step;
		transform.rotation = Quaternion.LookRotation(to);
	}
	
	void Arrive () {
		if(kill) {
			// The 3D target is checked first; a shot from Take has at most one of the two set.
			if(target3D != null && target3D.currentWaypoint != null) {
				target3D.Explode();
			}
			else if(targetSprite != null && targetSprite.currentWaypoint != null) {
				targetSprite.Explode();
			}
		}
		ReturnToPool();
	}
	
	void ReturnToPool () {
		gameObject.active = false;
		objectPoolActive.Remove(gameObject);
		// Contains keeps a shot from being added twice to the free list.
		if(!objectPoolFree.Contains(gameObject)) {
			objectPoolFree.Add(gameObject);
		}
	}
}
