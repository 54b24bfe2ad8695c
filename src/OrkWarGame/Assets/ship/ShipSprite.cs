/*
 * Sprite-sheet ships with their own pool, following the same waypoint flow as the 3D ships. SetUp
 * builds 40 two-frame animations from a 10×8 sheet: names 0–19 are 20 headings in flight, and
 * names 20–39 are the same headings while orbiting. MoveTowardUpdateWp turns the heading into a
 * target frame, and TweenToRotation steps the shown frame toward it one frame at a time along the
 * shorter way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ShipSprite : MonoBehaviour {
	
	private SpriteAnim spriteAnim;
	
	[HideInInspector]
	public bool pause;
	
	public enum Faction {
		Jedi,
		DarkSide,
		Other,
		None
	}
	
	public enum ShipType {
		AnikinJediInteceptor,
		BountyHunterAssultGun,
		DarthMaulSithInfiltrator,
		MilleniumFalcon,
		NabooStarfighter,
		Slavel,
		TieFighter,
		XWing,
		YWing,
		TieInterceptor
	}
	
	public bool orbitingPlanet = true;
	private float speed = 1.3f;
	public ShipType ship = ShipType.XWing;
	
	[HideInInspector]
	public Waypoint currentWaypoint;
	[HideInInspector]
	public Waypoint targetWaypoint;
	private Stack<Waypoint> waypointStack;
	
	public Faction faction;
	
	private int frameCurrent;
	private float frameDelay = 0.06f;
	
	public Planet targetPlanet;
	
	private float frameNum;
	
	private Vector3 dirN = Vector3.zero;
	private Vector3 velocity = Vector3.zero;
	
	public static List<GameObject> objectPoolFree = new List<GameObject>();
	public static List<GameObject> objectPoolActive = new List<GameObject>();
	/// <summary>
	/// Pool size; CreatePool makes this many instances.
	/// </summary>
	public static int OBJECT_AMOUNT = 120;
	
	public static void CreatePool() {
		foreach(GameObject instance in objectPoolFree) {
			Destroy(instance);
		}
		foreach(GameObject instance in objectPoolActive) {
			Destroy(instance);
		}
		for(int i=0;i<OBJECT_AMOUNT;i++) {
			GameObject go = Resources.Load("Ship") as GameObject;
			go = Instantiate(go) as GameObject;
			go.GetComponent<ShipSprite>().SetUp();
			objectPoolFree.Add(go);
		}
	}
	
	public static GameObject GetFromPool(ShipType shipType, Planet planet) {
		
		if(objectPoolFree.Count > 0) {
			GameObject go = objectPoolFree[0];
			ShipSprite so = go.GetComponent<ShipSprite>();
			so.orbitingPlanet = true;
			so.targetPlanet = planet;
			so.ship = shipType;
			// Starts the animation whose name is the ship type number.
			so.spriteAnim.play((0+(int)shipType).ToString());
			so.currentWaypoint = planet.GetComponent<Waypoint>();
			so.targetWaypoint = planet.GetComponent<Waypoint>();
			// Spawns one unit to the right of the planet's center.
			go.transform.position = planet.transform.position + Vector3.right;
			
			if(shipType == Planet.jediShipType) {
				so.faction = Faction.Jedi;
			}
			if(shipType == Planet.otherShipType){
				so.faction = Faction.Other;
			}
			if(shipType == Planet.darkSideShipType) {	
				so.faction = Faction.DarkSide;
			}
			
			go.active = true;
			
			// Unlike the 3D version, waypoint updates start at once, with no planet-scale delay.
			so.StartWaypointInvoke();
			
			objectPoolActive.Add(go);
			objectPoolFree.RemoveAt(0);
			return go;
		}
		return null;
	}
	
	/// <summary>
	/// Stops the waypoint timer, hides the trail and deactivates; the Contains checks keep either
	/// list from getting duplicates.
	/// </summary>
	public static void ReturnToPool(GameObject go) {
		
		go.GetComponent<ShipSprite>().StopWaypointInvoke();
		
		if(go.GetComponent<TrailRenderer>()) {
			go.GetComponent<TrailRenderer>().enabled = false;
		}
		
		go.active = false;
		
		if(objectPoolActive.Contains(go)) {
			objectPoolActive.Remove(go);
		}
		
		if(!objectPoolFree.Contains(go)) {
			objectPoolFree.Add(go);
		}
		
	}
	
	public static void DestroyAll() {
		
		foreach(GameObject s in objectPoolActive.ToArray()) {
			
			s.GetComponent<ShipSprite>().Explode();
		}
		
	}
	
	public static void SetTargetWaypointAll(Waypoint tWaypoint) {

		foreach(GameObject s in objectPoolActive.ToArray()) {
			s.GetComponent<ShipSprite>().MoveToWaypoint(tWaypoint);
		}
		
	}
	
	public static void Clear() {
		objectPoolFree = new List<GameObject>();
		objectPoolActive = new List<GameObject>();
	}
	
	/// <summary>
	/// The trail turns on 0.5 s after activation; ReturnToPool turns it off.
	/// </summary>
	void OnEnable() {
		Invoke("EnableTrail", 0.5f);
	}
	
	void EnableTrail() {
		if(GetComponent<TrailRenderer>()) {
			GetComponent<TrailRenderer>().enabled = true;
		}
	}
	
	public void SetUp() {
		
		int imgAmountX = 10;
		int imgAmountY = 8;
		
		spriteAnim = new SpriteAnim(gameObject, imgAmountX, imgAmountY);
		
		// With a 10×8 sheet the step equals the frame count of 80, so the outer loop runs once
		// with i = 0.
		for(int i=0;i<imgAmountX*imgAmountY;i+= imgAmountX * 8) {
			
			int start = 30;
			int counter = 0;
			
			// Animation "0" uses frames {30,31}, "4" uses {38,39}, then start wraps and "5" uses
			// {0,1}. After 20 steps start is back at 30.
			for(int j=0;j<40;j+=2) {
				spriteAnim.addAnimation((counter+i).ToString(), new int[2] {start+i, start+i+1}, 0.1f, true);
				start+=2;
				if(start > 39) {
					start = 0;
				}
				counter++;
			}
			
			counter = 0;
			
			for(int j=0;j<40;j+=2) {
				// The orbit animations use the same pattern 40 frames later, so "20" uses {70,71}.
				spriteAnim.addAnimation((counter+20+i).ToString(), new int[2] {start+40+i, start+40+i+1}, 0.1f, true);
				start+=2;
				if(start > 39) {
					start = 0;
				}
				counter ++;
			}
			
		}
		
		spriteAnim.play((0+(int)ship).ToString());
		
		speed += Random.Range(-0.1f, 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		if(pause) return;
		
		spriteAnim.update();
		
		if(currentWaypoint != null && targetWaypoint != null) {
			MoveTowardsWaypoint();
		}
		
	}
	
	public void StartWaypointInvoke() {
		InvokeRepeating("MoveTowardUpdateWp", Random.Range(0.0f, 0.5f), 0.15f + Random.Range(0.0f, 0.05f));
	}
	
	public void StopWaypointInvoke() {
		CancelInvoke("MoveTowardUpdateWp");
	}
	
	
	private void MoveTowardsWaypoint() {
		
		TweenToRotation((int)frameNum);
	
		velocity += dirN * speed * 5 * Time.deltaTime;
		velocity = Vector3.ClampMagnitude(velocity, speed);
		transform.position += velocity * Time.deltaTime;
		
	}
	
	/// <summary>
	/// Arrival here is within 0.4, or within 0.7 times the planet scale for a planet waypoint.
	/// </summary>
	void MoveTowardUpdateWp() {
		if(pause) return;
		dirN = currentWaypoint.transform.position - transform.position;
		float dist = dirN.magnitude;
		
		if(dist < 0.4f || currentWaypoint.type == Waypoint.WaypointType.Planet && dist < 0.7f * currentWaypoint.GetPlanet().transform.localScale.x) {
			GetNextWaypoint();
			return;
		}
		
		// Only the z and y parts set the sprite heading.
		Vector2 direction = new Vector2(dirN.z, dirN.y).normalized;
		dirN.Normalize();
		float angle = Mathf.Atan2(direction.y, direction.x);
		// Maps the angle to one of 20 frames; a heading of (z 1, y 0) gives angle 0 and frame 10,
		// and (z 0, y 1) gives frame 15.
		frameNum = (angle + Mathf.PI) / (2 * Mathf.PI) * 20;
		if(frameNum > 19) frameNum -= 20.0f;
		else if (frameNum < 0) frameNum += 20.0f;
	}
	
	/// <summary>
	/// Advances at most one frame every 0.04 s.
	/// </summary>
	private void TweenToRotation(int frameTarget) {

		
			if(frameCurrent == frameTarget) return;
			
			frameDelay -= Time.deltaTime;
			if(frameDelay > 0) {
				return;
			}
			frameDelay += 0.04f;
			
			float halfway = 20 /2;
			int counter = 0;
			int increase = frameCurrent;
			bool increaseOverDecrease = false;
			// Looks up to 10 frames forward with wraparound; if it finds the target, it steps
			// forward, otherwise backward. From 18 to 2 it finds 2 in 4 steps, so it increments.
			while(counter < halfway) {
				increase ++;
				counter ++;
				if(increase > 19) {
					increase = 0;
				}
				if(increase == frameTarget) {
					increaseOverDecrease = true;
					break;
				}
			}
			
			if(increaseOverDecrease) frameCurrent ++;
			else frameCurrent --;
			
			if(frameCurrent > 19) frameCurrent -= 20;
			else if(frameCurrent < 0) frameCurrent += 20;
			
			// Orbiting ships use animations 20–39, and flying ships use 0–19.
			if(orbitingPlanet)
			{
				spriteAnim.play((frameCurrent + 20).ToString());
			}
			else
			{
				spriteAnim.play(frameCurrent.ToString());
			}
		
	}
	
	private void GetNextWaypoint() {
		
		if(currentWaypoint.type == Waypoint.WaypointType.Planet && targetWaypoint.GetPlanet() != currentWaypoint.planet) {
			if(waypointStack == null) {
				waypointStack = currentWaypoint.GetPathWaypoint(targetWaypoint);
			}
			
			currentWaypoint = waypointStack.Pop();
			return;
		}
		
		if(currentWaypoint.type == Waypoint.WaypointType.Planet) {
			currentWaypoint = currentWaypoint.GetPlanet().GetClosestRotationWaypoint(transform);
			currentWaypoint.GetPlanet().AddShip(this);

			return;
		}
		
		if(currentWaypoint.type == Waypoint.WaypointType.Rotation) {
			currentWaypoint = currentWaypoint.GetNextWaypoint();
			return;
		}
		
		if(currentWaypoint.type == Waypoint.WaypointType.Default) {
			
			if(waypointStack == null) {
				waypointStack = currentWaypoint.GetPathWaypoint(targetWaypoint);
			}
			currentWaypoint = waypointStack.Pop();
			return;
		}
		
		
	}
	
	/// <summary>
	/// Ignored when already at the target planet; an orbiting ship is sent back to its planet's
	/// waypoint before the new target is set.
	/// </summary>
	public void MoveToWaypoint(Waypoint tWaypoint) {
		
		if(currentWaypoint.GetPlanet() && tWaypoint.planet == currentWaypoint.planet){
			return;
		}
		waypointStack = null;
		if(currentWaypoint.type == Waypoint.WaypointType.Rotation) {
			currentWaypoint = currentWaypoint.GetPlanet().waypoint;
		}
		targetWaypoint = tWaypoint;
	}
	
	public void Explode() {
		Explosion.GetFromPool(transform.position, transform.rotation, faction);
		if(currentWaypoint && currentWaypoint.GetPlanet()) {
			currentWaypoint.GetPlanet().RemoveShip(this);
		}
		Reset();
		ReturnToPool(gameObject);
	}
	
	private void Reset() {
		waypointStack = null;
		currentWaypoint = null;
		targetWaypoint = null;
	}
	
	public void Fire(ShipSprite ss, bool kill) {
		
		
		if(faction == Faction.Jedi) {
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.FireJedi, transform.position);
		}
		if(faction == Faction.DarkSide) {
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.FireDarkSide, transform.position);
		}
		if(faction == Faction.Other) {
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.FireOther, transform.position);
		}
		
		// The shot starts at the ship's own position.
		Shot.GetFromPool(gameObject.transform.position, ss, kill, 0.5f);
	}
	
	/// <summary>
	/// Sets the pause flag only on ships that are active at the moment of the call.
	/// </summary>
	public static void Pause(bool pauseShips) {
		
		foreach(GameObject go in objectPoolActive) {
			
			go.GetComponent<ShipSprite>().pause = pauseShips;
		}
	}
}
