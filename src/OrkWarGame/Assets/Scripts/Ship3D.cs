/*
 * Runs a fixed pool of 3D ship objects that spawn at a planet, orbit it, fly along waypoint paths
 * to other planets, fire shots, and die by explosion or by being drawn into a black hole.
 * GetFromPool takes the first free object, sets up its model, faction and waypoints, and starts
 * its timers; ReturnToPool hides it and moves it back to the free list. Each frame, Update turns
 * the ship toward lookRotation and moves it along dirN. A slower repeating timer,
 * MoveTowardUpdateWp, recomputes dirN and calls GetNextWaypoint on arrival. The static faction
 * counters are raised on spawn and lowered on return, and GetFromPool checks them against the
 * planet population limits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Ship3D : MonoBehaviour {
	
	/// <summary>
	/// One static flag pauses every ship; Update, MoveTowardsWaypoint, MoveTowardUpdateWp and
	/// BlackHoleDeathUpdate all return early while it is set, but their invoke timers keep running.
	/// </summary>
	[HideInInspector]
	public static bool pause = false;
	
	public bool orbitingPlanet = true;
	public float speed = 1.3f;
	public ShipSprite.ShipType ship = ShipSprite.ShipType.XWing;
	
	public Waypoint currentWaypoint;
	public Waypoint targetWaypoint;
	/// <summary>
	/// Path to targetWaypoint, built on first need in GetNextWaypoint and popped one waypoint at a
	/// time; MoveToWaypoint and Reset set it to null so the next use builds a new path.
	/// </summary>
	private Stack<Waypoint> waypointStack;
	
	private float frameDelay = 0.06f;
	/// <summary>
	/// One model per ShipType, indexed by (int)ship, so it needs an entry for every ship type that
	/// is spawned.
	/// </summary>
	public GameObject[] shipRenderers;
	public float waypointReachedDist = 0.4f;
	public Vector3 originalScale = Vector3.one;
	
	public ShipSprite.Faction faction;
	
	private int frameCurrent;

    public GunPositions gunPositions;
	
	public Vector3 dirN = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	
	public Quaternion lookRotation = Quaternion.identity;
	
	public Planet targetPlanet;
	
	private float frameNum;
	
	/// <summary>
	/// Running totals for the session, reset only by CreatePool.
	/// </summary>
	public static int jediShipsSpawned = 0;
	public static int darkSideShipsSpawned = 0;
	public static int jediShipsDestroyed = 0;
	public static int darkSideShipsDestroyed = 0;
	
	public static List<GameObject> objectPoolFree = new List<GameObject>();
	public static List<GameObject> objectPoolActive = new List<GameObject>();
	public static int OBJECT_AMOUNT = 40;
	
	/// <summary>
	/// Live ship counts per faction, compared against Planet.PopulationLimit; Clear resets them,
	/// CreatePool does not.
	/// </summary>
	public static int jediCount = 0;
	public static int darkSideCount = 0;
	public static int otherCount = 0;
	
	/// <summary>
	/// Destroys any instances still held in either list, then instantiates OBJECT_AMOUNT new ships
	/// into the free list.
	/// </summary>
	public static void CreatePool() {
		
		jediShipsSpawned = 0;
		darkSideShipsSpawned = 0;
		jediShipsDestroyed = 0;
		darkSideShipsDestroyed = 0;
		
		foreach(GameObject instance in objectPoolFree) {
			Destroy(instance);
		}
		foreach(GameObject instance in objectPoolActive) {
			Destroy(instance);
		}
		for(int i=0;i<OBJECT_AMOUNT;i++) {
			GameObject go = Resources.Load("Ship3D") as GameObject;
			go = Instantiate(go) as GameObject;
            go.transform.rotation = Quaternion.Euler(0, 180, 0);
			Ship3D iSs = go.GetComponent<Ship3D>();
			// SetUp adds a random offset of up to ±0.1 to speed, so each pooled ship keeps its own
			// speed for its whole life.
			iSs.SetUp();
            // The prefab's scale is stored here so ScaleUp has a target to grow back to.
            iSs.originalScale = go.transform.localScale;

            // All models start hidden; GetFromPool turns on only the model for the requested ship
            // type.
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }
            foreach (ThrusterAnim r in go.GetComponentsInChildren<ThrusterAnim>())
            {
                r.enabled = false;
            }

			objectPoolFree.Add(go);
		}
	}
	
	/// <summary>
	/// Returns null when the free list is empty or the faction is already at its population limit.
	/// Otherwise it returns the spawned ship and adds it to the planet and the active list.
	/// </summary>
	public static GameObject GetFromPool(ShipSprite.ShipType shipType, Planet planet) {
		
		ShipSprite.Faction faction = ShipSprite.Faction.None;
		int factionCount = 0;
		
		// These checks run in order, so if two of Planet's ship types are equal, the last match
		// sets the faction.
		if(shipType == Planet.jediShipType) {
			faction = ShipSprite.Faction.Jedi;
			factionCount = Ship3D.jediCount;
		}
		if(shipType == Planet.otherShipType){
			faction = ShipSprite.Faction.Other;
			factionCount = Ship3D.otherCount;
		}
		if(shipType == Planet.darkSideShipType) {
			faction = ShipSprite.Faction.DarkSide;
			factionCount = Ship3D.darkSideCount;
		}
		
		if(objectPoolFree.Count > 0 && factionCount < Planet.PopulationLimit(faction)) {
			GameObject go = objectPoolFree[0];
            go.transform.rotation = Quaternion.Euler(0, 180, 0);
			Ship3D so = go.GetComponent<Ship3D>();
            so.orbitingPlanet = true;
            so.targetPlanet = planet;
            so.ship = shipType;
            so.lookRotation = Quaternion.identity;
            so.dirN = Vector3.zero;
            so.velocity = Vector3.zero;

            // Starts at zero size and grows back to originalScale through ScaleUp.
            go.transform.localScale = Vector3.zero;
            so.StartScaleUp();

            foreach (Renderer r in so.shipRenderers[(int)go.GetComponent<Ship3D>().ship].GetComponentsInChildren<Renderer>())
            {
                r.enabled = true;
            }

            so.gunPositions = so.shipRenderers[(int)go.GetComponent<Ship3D>().ship].GetComponentInChildren<GunPositions>();

            ThrusterAnim ta = so.shipRenderers[(int)go.GetComponent<Ship3D>().ship].GetComponentInChildren<ThrusterAnim>();
            ta.enabled = true;
            foreach (Renderer r in ta.GetComponentsInChildren<Renderer>()) {
                r.enabled = true;
            }
			
			so.currentWaypoint = planet.GetRightmostRotationWaypoint();
			so.targetWaypoint = so.currentWaypoint;
			
			// The spawn offset scales with the planet; for a planet of x scale 2 the ship appears
			// at topPos plus (-0.1, 0.028, 0).
			go.transform.position = planet.topPos + new Vector3(-0.05f, 0.014f, 0) * planet.transform.localScale.x;
			so.faction = faction;
			
			if(faction == ShipSprite.Faction.Jedi) {
				jediCount ++;
				jediShipsSpawned ++;
			}
			else if(faction == ShipSprite.Faction.DarkSide) {
				darkSideCount ++;
				darkSideShipsSpawned ++;
			}
			else if(faction == ShipSprite.Faction.Other) {
				otherCount ++;
			}
			
			planet.AddShip(so);
			
			go.active = true;
			
			// The first waypoint update waits 0.07 times the planet's y scale, for example 0.14 s
			// on a planet of scale 2.
			so.StartWaypointInvokeDelayed(planet);
			
			// A starting heading, so the ship turns toward it before the first waypoint update
			// sets a new one.
			so.dirN = new Vector3(0.5f ,0, -0.5f);
			so.lookRotation = Quaternion.LookRotation(so.dirN);
			
			objectPoolActive.Add(go);
			objectPoolFree.RemoveAt(0);
			return go;
		}
		return null;
	}
	
	/// <summary>
	/// Hides the current model and its thrusters and stops the waypoint timer. The Contains check
	/// means the faction counters change only when the object was active, so a second call on the
	/// same ship does not count it twice.
	/// </summary>
	public static void ReturnToPool(GameObject go) {

        Ship3D so = go.GetComponent<Ship3D>();

		so.StopWaypointInvoke();
		
        go.transform.rotation = Quaternion.Euler(0, 180, 0);
		go.GetComponent<Ship3D>().currentWaypoint = null;

        foreach (Renderer r in go.GetComponent<Ship3D>().shipRenderers[(int)go.GetComponent<Ship3D>().ship].GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }

        foreach (ThrusterAnim r in go.GetComponent<Ship3D>().shipRenderers[(int)go.GetComponent<Ship3D>().ship].GetComponentsInChildren<ThrusterAnim>())
        {
            r.enabled = false;
        }

        ThrusterAnim ta = so.shipRenderers[(int)go.GetComponent<Ship3D>().ship].GetComponentInChildren<ThrusterAnim>();
        ta.enabled = false;

		if(go.GetComponent<TrailRenderer>()) {
			go.GetComponent<TrailRenderer>().enabled = false;
		}
		
		go.active = false;
		
		if(objectPoolActive.Contains(go)) {
			objectPoolActive.Remove(go);
			

			
			if(so.faction == ShipSprite.Faction.Jedi) {
				jediCount --;
				jediShipsDestroyed ++;
			}
			else if(so.faction == ShipSprite.Faction.DarkSide) {
				darkSideCount --;
				darkSideShipsDestroyed ++;
			}
			else if(so.faction == ShipSprite.Faction.Other) {
				otherCount --;
			}
			
			
		}

		if(!objectPoolFree.Contains(go)) {
			objectPoolFree.Add(go);
		}
		
	}
	
	/// <summary>
	/// Loops over a copy, because Explode calls ReturnToPool, which removes items from
	/// objectPoolActive.
	/// </summary>
	public static void DestroyAll() {
		
		foreach(GameObject s in objectPoolActive.ToArray()) {
			
			s.GetComponent<Ship3D>().Explode();
		}
		
	}
	
	public static void SetTargetWaypointAll(Waypoint tWaypoint) {

		foreach(GameObject s in objectPoolActive.ToArray()) {
			s.GetComponent<Ship3D>().MoveToWaypoint(tWaypoint);
		}
		
	}
	
	public static void Clear() {
		objectPoolFree = new List<GameObject>();
		objectPoolActive = new List<GameObject>();
		
		jediCount = 0;
		darkSideCount = 0;
		otherCount = 0;
	}
	
	void OnEnable() {
	}

    /// <summary>
    /// The IsInvoking check keeps a second call from resetting the scale or starting a second
    /// timer.
    /// </summary>
    public void StartScaleUp()
    {
        if (!IsInvoking("ScaleUp"))
        {
            transform.localScale = Vector3.zero;
            InvokeRepeating("ScaleUp", 0.0333f, 0.0333f);
        }
    }

    /// <summary>
    /// Runs about 30 times a second and moves 1.665% of the remaining gap each tick; from 0 toward
    /// 1 the first tick gives 0.01665. It snaps to originalScale once x is within 0.005 of the
    /// target.
    /// </summary>
    private void ScaleUp() {

        if(transform.localScale.x > originalScale.x - 0.005f) {
			transform.localScale = originalScale;
            CancelInvoke("ScaleUp");
			return;
		}

        transform.localScale = Vector3.Lerp(transform.localScale, originalScale, 0.01665f);
    }
	
	void EnableTrail() {
		if(GetComponent<TrailRenderer>()) {
			GetComponent<TrailRenderer>().enabled = true;
		}
	}
	
	public void SetUp() {
		
		speed += Random.Range(-0.1f, 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(pause) return;
		
		// Pooled ships and ships in a black hole death have null waypoints, so they neither turn
		// nor move here.
		if(currentWaypoint != null && targetWaypoint != null) {
			if(dirN != Vector3.zero) transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * 5);
			MoveTowardsWaypoint();
		}
		
	}
	
	public void StartWaypointInvokeDelayed(Planet planet) {
		Invoke("StartWaypointInvoke", 0.07f * planet.gameObject.transform.localScale.y);
	}
	
	public void StartWaypointInvoke() {
		CancelInvoke("StartWaypointInvoke");
		// The random first delay of 0.0333–0.5 s and period of 0.15–0.2 s spread the updates of
		// many ships across different frames.
		InvokeRepeating("MoveTowardUpdateWp", Random.Range(0.0333f, 0.5f), 0.15f + Random.Range(0.0f, 0.05f));
	}
	
	public void StopWaypointInvoke() {
		CancelInvoke("MoveTowardUpdateWp");
	}
	
	
	/// <summary>
	/// Accelerates at 5 times speed per second along dirN and caps velocity at speed; at speed 1.3
	/// this is 6.5 units/s², so the ship reaches full speed from rest in about 0.2 s.
	/// </summary>
	private void MoveTowardsWaypoint() {
		if(pause) return;
        velocity += dirN * speed * 5 * Time.deltaTime;
		velocity = Vector3.ClampMagnitude(velocity, speed);
		transform.position += velocity * Time.deltaTime;
		
	}
	
	/// <summary>
	/// Between calls, dirN holds the normalized heading that MoveTowardsWaypoint uses each frame.
	/// </summary>
	void MoveTowardUpdateWp() {
		if(pause) return;
		if(currentWaypoint == null) return;
		dirN = currentWaypoint.transform.position - transform.position;
		float dist = dirN.magnitude;
		
		// Arrival is within waypointReachedDist, or for a planet waypoint within 0.14 times the
		// planet's x scale, for example 0.28 at scale 2.
		if(dist < waypointReachedDist || currentWaypoint.type == Waypoint.WaypointType.Planet && dist < 0.14f * currentWaypoint.GetPlanet().transform.localScale.x) {
			GetNextWaypoint();
			return;
		}
		
		dirN.Normalize();
		
		lookRotation = Quaternion.LookRotation(dirN);
	}
	
	private void TweenToRotation(int frameTarget) {
	}
	
	/// <summary>
	/// Chooses the next waypoint from the type of the one just reached: a planet on the way to
	/// another planet pops the next path step; the destination planet switches to its closest orbit
	/// waypoint; an orbit waypoint steps to the next one around the ring; and a default waypoint
	/// pops the path.
	/// </summary>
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
			// Registers the ship with the planet it has arrived at.
			currentWaypoint.GetPlanet().AddShip(this);

            if (currentWaypoint.name == "4")
            {
                transform.position = new Vector3(currentWaypoint.transform.position.x - 1.0f, transform.position.y, transform.position.z);
            }
            else 
            {
                transform.position = new Vector3(currentWaypoint.transform.position.x, transform.position.y, transform.position.z);
            }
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
	/// Ignored when the ship is already at the target planet. An orbiting ship is first redirected
	/// to its planet's own waypoint, so it leaves from the planet and GetNextWaypoint builds the
	/// new path from there.
	/// </summary>
	public void MoveToWaypoint(Waypoint tWaypoint) {
		if(currentWaypoint == null) return;
		if(currentWaypoint.GetPlanet() && tWaypoint.planet == currentWaypoint.planet){
			return;
		}
		waypointStack = null;
		if(currentWaypoint.type == Waypoint.WaypointType.Rotation) {
			currentWaypoint = currentWaypoint.GetPlanet().waypoint;
		}
		targetWaypoint = tWaypoint;
	}
	
	/// <summary>
	/// Spawns an explosion, detaches from the planet, clears waypoints and returns to the pool.
	/// </summary>
	public void Explode() {
		Explosion.GetFromPool(transform.position, Quaternion.Euler(new Vector3(0,270,0)), faction);
		if(currentWaypoint && currentWaypoint.GetPlanet()) {
			currentWaypoint.GetPlanet().RemoveShip(this);
		}
		Reset();
		ReturnToPool(gameObject);
	}
	
	Vector3 blackHolePos;
	/// <summary>
	/// A repeated call during an active death returns early. Nulling the waypoints stops Update
	/// from moving the ship, so only BlackHoleDeathUpdate moves it.
	/// </summary>
	public void BlackHoleDeath(Vector3 blackHolePos) {
		
		CancelInvoke("ScaleUp");
		
		if(IsInvoking("BlackHoleDeathUpdate")) return;
		
		StopWaypointInvoke();
		
		this.blackHolePos = blackHolePos;
		if(currentWaypoint && currentWaypoint.GetPlanet()) {
			currentWaypoint.GetPlanet().RemoveShip(this);
		}
		
		currentWaypoint = null;
		targetWaypoint = null;
		InvokeRepeating("BlackHoleDeathUpdate", 0.0333f, 0.03333f);
		Debug.Log("StartedInvolke");
	}
	
	/// <summary>
	/// Each tick moves 1.665% of the way to the hole and shrinks the scale by 2.331%; from 0.098 it
	/// drops below 0.01 after about 97 ticks, roughly 3.2 s.
	/// </summary>
	void BlackHoleDeathUpdate() {
		if(pause) return;
		transform.position = Vector3.Lerp(transform.position, blackHolePos, 0.01665f);
		transform.RotateAroundLocal(Vector3.forward, 0.16665f);
		transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.02331f);
		if(transform.localScale.x < 0.01f) {
			BlackHoleDeathUpdateEnd();
		}
	}
	
	void BlackHoleDeathUpdateEnd() {
		CancelInvoke("BlackHoleDeathUpdate");
		StartWaypointInvoke();
		if(currentWaypoint && currentWaypoint.GetPlanet()) {
			currentWaypoint.GetPlanet().RemoveShip(this);
		}
		// Gives the object a fixed size again before it goes back to the pool.
		transform.localScale = new Vector3(0.098f, 0.098f, 0.098f);
		Reset();
		ReturnToPool(gameObject);
	}
	
	private void Reset() {
		waypointStack = null;
		currentWaypoint = null;
		targetWaypoint = null;
	}
	
	/// <summary>
	/// Sound depends on faction. A shot by the player's faction adds 0.05 to the special weapon
	/// charge, so 20 shots add 1.0. The shot starts at one of the model's gun positions.
	/// </summary>
	public void Fire(Ship3D ss, bool kill) {
		
		
		if(faction == ShipSprite.Faction.Jedi) {
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.FireJedi, transform.position);
		}
		if(faction == ShipSprite.Faction.DarkSide) {
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.FireDarkSide, transform.position);
		}
		if(faction == ShipSprite.Faction.Other) {
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.FireOther, transform.position);
		}
		
		if(faction == InputHelper.inputFaction) {
			SpecialWepIndicator.charge += 0.05f;
		}
		
		Shot.GetFromPool(
            gunPositions.GetGunPos(), 
            this,
            ss, 
            kill, 3.0f);
	}
	
	public static void Pause(bool pauseShips) {
		
		pause = pauseShips;
	}
	
	
}
