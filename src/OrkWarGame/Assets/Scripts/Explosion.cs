/*
 * Keeps a static pool of explosion objects built from the Explosion prefab. CreatePool destroys
 * any old instances and makes OBJECT_AMOUNT hidden, inactive ones. GetFromPool moves one to the
 * active list, places it and calls Explode, or returns null when all are in use. Done hands the
 * explosion back after length seconds.
 */
using UnityEngine;
using System.Collections.Generic;

//A blast: shows for a moment with an explosion sound. Pooled for the ships, or placed in a scene.
public class Explosion : MonoBehaviour {
	
	public static List<GameObject> objectPoolFree = new List<GameObject>();
	public static List<GameObject> objectPoolActive = new List<GameObject>();
	public static int OBJECT_AMOUNT = 20;
	
	public float length = 0.6f;
	[HideInInspector]
	public bool exploding;
	
	public static void CreatePool () {
		foreach(GameObject instance in objectPoolFree) {
			Destroy(instance);
		}
		foreach(GameObject instance in objectPoolActive) {
			Destroy(instance);
		}
		// Both lists are replaced after the destroy loops, so no destroyed entries remain.
		Clear();
		for(int i = 0; i < OBJECT_AMOUNT; i++) {
			GameObject go = Instantiate(Resources.Load("Explosion")) as GameObject;
			go.GetComponent<Explosion>().Show(false);
			go.active = false;
			objectPoolFree.Add(go);
		}
	}
	
	public static void Clear () {
		objectPoolFree = new List<GameObject>();
		objectPoolActive = new List<GameObject>();
	}
	
	public static GameObject GetFromPool (Vector3 pos, Quaternion rot, ShipSprite.Faction faction) {
		if(objectPoolFree.Count == 0) return null;
		GameObject go = objectPoolFree[0];
		objectPoolFree.RemoveAt(0);
		objectPoolActive.Add(go);
		go.transform.position = pos;
		go.transform.rotation = rot;
		go.active = true;
		go.GetComponent<Explosion>().Explode();
		return go;
	}
	
	public void Explode () {
		exploding = true;
		Show(true);
		if(animation != null) animation.Play();
		// Cancelled first, so exploding again restarts the timer instead of queueing a second
		// Done.
		CancelInvoke("Done");
		Invoke("Done", length);
		//Sounds once the scene has set up its audio (a test scene may not)
		if(AudioHelper.explosionEffects != null)
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.Explosion, transform.position);
	}
	
	void Done () {
		exploding = false;
		Show(false);
		// Only pooled explosions go back to the free list. A scene-placed explosion, never in the
		// active list, is just hidden and stays active.
		if(objectPoolActive.Remove(gameObject)) {
			gameObject.active = false;
			objectPoolFree.Add(gameObject);
		}
	}
	
	void Show (bool show) {
		foreach(Renderer r in GetComponentsInChildren<Renderer>()) {
			r.enabled = show;
		}
	}
}
