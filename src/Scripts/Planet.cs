/*
 * Runs one planet in a faction strategy game: it tracks which ships orbit it, builds new ships on
 * a timer, resolves fights between factions in orbit and decides who owns it. Start builds the
 * helper objects (selection ring, stud pile, orbit waypoints, UI, attack beam) and seeds the
 * starting ships. Update then drives production, combat and the neutral capture countdown each
 * frame. Ships enter and leave only through AddShip and RemoveShip, which keep the per-faction
 * lists in sync and recompute unit counts and allegiance. Launch queues ships into a tube that
 * LaunchFromTube drains one ship per launchRate seconds, and the static planetList lets all
 * planets be paused or totalled together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Planet : MonoBehaviour {
    /// <summary>
    /// Prefab name under CharacterPrefabs/&lt;faction&gt;/; null, empty or "None" means Start
    /// spawns no character.
    /// </summary>
    public string characterResourceRef;

    /// <summary>
    /// Created in Start and placed at topPos; SpawnShip and SpawnShipInital refuse to build while
    /// its index is below 7, and its faction, not the planet's, decides what PopulationLimit
    /// counts.
    /// </summary>
    public StudPile studPile;
    [HideInInspector]
    public bool pause = false;
    [HideInInspector]
    public Waypoint waypoint;
    /// <summary>
    /// Filled from the "rotation" prefab in GetComponentsInChildren order; Start indexes it from 0
    /// up to startingPopulation - 1 and GetClosestRotationWaypoint uses fixed indices 7, 8 and 10,
    /// so the prefab must provide enough children in a fixed order.
    /// </summary>
    ArrayList waypointsRot = new ArrayList();
    [HideInInspector]
    public int underAttackCount = 0;
    [HideInInspector]
    public int factionUnits = 0;
    /// <summary>
    /// For an owned planet, the number of ships placed in Start; for a neutral one, the full value
    /// its capture countdown starts from and is reset to.
    /// </summary>
    public int startingPopulation = 0;
    /// <summary>
    /// Remaining neutral defence, drained by InitalCaptureTest and set to 0 whenever a spawn runs
    /// for an owned faction.
    /// </summary>
    float startingPopulationCapped;
    [HideInInspector]
    public GameObject attackBeam;
    [HideInInspector]
    public PlanetUI planetUI;
    /// <summary>
    /// Spawning stops once ships.Count reaches this, and ships.Count includes enemy ships in orbit.
    /// </summary>
    public int populationLimit = 5;
    [HideInInspector]
    public float launchRate = 0.4f;
    /// <summary>
    /// Seconds between spawn attempts; Update adds it back to the countdown so leftover time
    /// carries over, e.g. with 3 and a countdown of 0.05, a 0.1 s frame gives -0.05 + 3 = 2.95.
    /// </summary>
    public float shipProductionRate = 3f;
    [HideInInspector]
    public float shipProductionRateCurrent = 3f;
    [HideInInspector]
    public List<Ship3D> ships = new List<Ship3D>();
    [HideInInspector]
    public List<Ship3D> shipsJedi = new List<Ship3D>();
    [HideInInspector]
    public List<Ship3D> shipsDarkSide = new List<Ship3D>();
    [HideInInspector]
    public List<Ship3D> shipsOther = new List<Ship3D>();
    /// <summary>
    /// None means neutral; changed only by CheckAllegiance.
    /// </summary>
    public ShipSprite.Faction faction = ShipSprite.Faction.None;

    /// <summary>
    /// Pool keys each faction's ships are drawn with in the spawn methods.
    /// </summary>
    public static ShipSprite.ShipType jediShipType = ShipSprite.ShipType.XWing;
    public static ShipSprite.ShipType darkSideShipType = ShipSprite.ShipType.TieFighter;
    public static ShipSprite.ShipType otherShipType = ShipSprite.ShipType.BountyHunterAssultGun;

    [HideInInspector]
    public List<Planet> planetsAccessable;
    public List<Planet> planetsAccessableNoDanger;

    /// <summary>
    /// Ships that Launch has queued and LaunchFromTube has not yet released.
    /// </summary>
    List<Ship3D> launchTube = new List<Ship3D>();
    [HideInInspector]
    public Vector3 topPos = Vector3.zero;
    [HideInInspector]
    public Vector3 leftPos = Vector3.zero;
    [HideInInspector]
    public Vector3 rightPos = Vector3.zero;

    /// <summary>
    /// Each planet adds itself in Start; nothing in this class removes entries.
    /// </summary>
    public static List<Planet> planetList = new List<Planet>();

    public bool hasSpecialWeapon = false;
    /// <summary>
    /// Per-faction countdowns to the next real attack, reset to GetAttackRate each time they run
    /// out.
    /// </summary>
    float attackCountJedi = 0;
    float attackCountDarkSide = 0;
    float attackCountOther = 0;

    /// <summary>
    /// The highlight ring made in Start; hidden until Highlight is called.
    /// </summary>
    public Renderer selectPlanetRenderer;

	/// <summary>
	/// Links this planet to the Waypoint on the same object and marks it as a planet waypoint
	/// before Start runs.
	/// </summary>
	void Awake() {
        if (transform.GetComponent<Waypoint>()) {
            waypoint = transform.GetComponent<Waypoint>();
            waypoint.planet = this;
            waypoint.type = Waypoint.WaypointType.Planet;
        }

        waypoint.CheckForBlackHoles();
	}

    /// <summary>
    /// The order matters: topPos must exist before the stud pile is placed on it, waypointsRot must
    /// be filled before starting ships are assigned to it, and SetToFull must come before the spawn
    /// loop because SpawnShipInital returns nothing while the stud pile index is below 7.
    /// </summary>
    void Start() {
        // If several planets start with the same faction, the last one to run Start becomes that
        // faction's home planet.
        if (faction == ShipSprite.Faction.Jedi) {
            GameUI.jediHomePlanet = this;
        }
        else if (faction == ShipSprite.Faction.DarkSide) {
            GameUI.darkSideHomePlanet = this;
        }
        else if (faction == ShipSprite.Faction.Other) {
            GameUI.otherHomePlanet = this;
        }

        GameObject selectPlanet = Instantiate(Resources.Load("circleHighlight")) as GameObject;
        // The ring sits 0.05 to the left of the planet and is 12% larger than it.
        selectPlanet.transform.position = transform.position + Vector3.left * 0.05f;
        selectPlanet.transform.localScale = transform.localScale * 1.12f;
        selectPlanetRenderer = selectPlanet.GetComponent<Renderer>();
        // The ring material depends on the local input faction, not on the planet's owner.
        selectPlanetRenderer.material = Resources.Load("Capture/SelectRing" + InputHelper.inputFaction.ToString()) as Material;
        selectPlanetRenderer.enabled = false;

        // This helper exists only so the positions of its children can be read; it is destroyed
        // straight after.
        GameObject posHelper = Instantiate(Resources.Load("PlanetPosHelper")) as GameObject;
        posHelper.transform.position = transform.position;
        posHelper.transform.localScale = transform.localScale;
        var posArray = posHelper.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in posArray) {
            if (r.gameObject.name == "Top") {
                topPos = r.gameObject.transform.position + Vector3.left * 0.1f;
            }
            else if (r.gameObject.name == "Left") {
                leftPos = r.gameObject.transform.position + Vector3.left * 0.1f;
            }
            else if (r.gameObject.name == "Right") {
                rightPos = r.gameObject.transform.position + Vector3.left * 0.1f;
            }
        }
        Destroy(posHelper);

        if (characterResourceRef != null && characterResourceRef != string.Empty && characterResourceRef != "None") {
            GameObject charGO = Instantiate(Resources.Load("CharacterPrefabs/" + faction.ToString() + "/" + characterResourceRef)) as GameObject;
            MiniFig mf = charGO.GetComponent<MiniFig>();
            mf.currentPlanet = this;
            // A character of the local input faction goes to the leftPlayer spot, any other to
            // rightPlayer.
            if (faction == InputHelper.inputFaction) {
                charGO.transform.position = GameObject.Find("leftPlayer").transform.position;
            } else {
                charGO.transform.position = GameObject.Find("rightPlayer").transform.position;
            }
        }

        GameObject studGO = Instantiate(Resources.Load("Studs/studPile")) as GameObject;
        studPile = studGO.GetComponent<StudPile>();
        studPile.planet = this;
        studPile.transform.position = topPos;
        // The pile's prefab scale is multiplied by the planet's x scale, so bigger planets get
        // bigger piles.
        studPile.transform.localScale *= transform.localScale.x * 1f;

        planetList.Add(this);

        GameObject o = Instantiate(Resources.Load("rotation")) as GameObject;
        o.transform.position = transform.position;
        o.transform.localScale *= transform.localScale.x;
        // Every orbit waypoint is tied to this planet and typed as Rotation, which GetPlanet and
        // the launch logic rely on.
        waypointsRot.AddRange(o.GetComponentsInChildren<Waypoint>());
        foreach (Waypoint w in waypointsRot) {
            w.planet = this;
            w.type = Waypoint.WaypointType.Rotation;
        }

        if (transform.GetComponent<Waypoint>()) {
            planetsAccessable = waypoint.GetConnectedPlanets();
            planetsAccessableNoDanger = waypoint.GetConnectedPlanetsWithoutDanger();
        }

        startingPopulationCapped = startingPopulation;

        planetUI = (Instantiate(Resources.Load("PlanetUI")) as GameObject).GetComponent<PlanetUI>();
        // The UI sits below the planet by 0.8 of its height scale.
        planetUI.transform.position = transform.position + Vector3.down * transform.localScale.y * 0.8f;
        planetUI.SetUp();
        
        // The beam starts parked 2 to the right with zero height scale, which hides it;
        // HideAttackBeam restores the same values.
        attackBeam = Instantiate(Resources.Load("beam" + InputHelper.inputFaction.ToString())) as GameObject;
        attackBeam.transform.position = transform.position + Vector3.right * 2;
        attackBeam.transform.localScale = new Vector3(2, 0, 2);

        // At this point there are no ships here, so all counts are equal and the faction set in
        // the Inspector stays.
        CheckAllegiance();

        //Spawn inital ships.
        if (faction != ShipSprite.Faction.None) {
            studPile.ApplyFaction(faction);
            studPile.SetToFull();
            // Ship i is placed on orbit waypoint i and turned toward the next one, e.g. a
            // startingPopulation of 3 fills waypoints 0, 1 and 2.
            for (int i = 0; i < startingPopulation; i++) {
                Waypoint targetWaypoint = waypointsRot[i] as Waypoint;
                
                GameObject go = SpawnShipInital();
                Ship3D ship = go.GetComponent<Ship3D>();
                ship.currentWaypoint = targetWaypoint;
                
                go.transform.position = targetWaypoint.transform.position;
                go.transform.LookAt(targetWaypoint.GetNextWaypoint().transform);
                go.transform.localScale = go.GetComponent<Ship3D>().originalScale;
            }
        }
    }

    /// <summary>
    /// Each frame: count down production, resolve combat, run the neutral capture countdown, then
    /// refresh the UI numbers.
    /// </summary>
    void Update() {
        if (pause) return;
        shipProductionRateCurrent -= Time.deltaTime;
        if (shipProductionRateCurrent < 0) {
            shipProductionRateCurrent += shipProductionRate;
            SpawnShip();
        }

        AttackEnemiesCalculate();

        InitalCaptureTest();

        planetUI.SetCurrentNum(factionUnits);
        planetUI.SetTotalNum(populationLimit);
    }

    /// <summary>
    /// Only a neutral planet drains its defence, at ships.Count units per second, e.g.
    /// startingPopulation 5 with 2 ships in orbit reaches 0 after 2.5 s. CheckAllegiance then reads
    /// factionUnits, which IsUnderAttack refreshes from this value.
    /// </summary>
    void InitalCaptureTest() {
        if (faction != ShipSprite.Faction.None) return;

        if (ships.Count > 0) {
            float percentFull = startingPopulationCapped / startingPopulation;
            float percentEmpty = 1 - percentFull;
            startingPopulationCapped -= ships.Count * Time.deltaTime;
        }
        if (startingPopulationCapped < 0) {
            startingPopulationCapped = 0;
            CheckAllegiance();
        }
    }

    /// <summary>
    /// Same gates as SpawnShip except the production animation, and it also starts the new ship's
    /// waypoint movement; used only for the starting ships in Start.
    /// </summary>
    GameObject SpawnShipInital() {
        if (studPile.index < 7) return null;

        GameObject newShipObj = null;

        switch (faction) {
            case ShipSprite.Faction.DarkSide:
                // Zeroing this on any owned-faction spawn means leftover neutral defence does not
                // carry over after a capture.
                startingPopulationCapped = 0;
                if (ships.Count < populationLimit)
                    newShipObj = Ship3D.GetFromPool(darkSideShipType, this);
                break;
            case ShipSprite.Faction.Jedi:
                startingPopulationCapped = 0;
                if (ships.Count < populationLimit)
                    newShipObj = Ship3D.GetFromPool(jediShipType, this);
                break;
            case ShipSprite.Faction.Other:
                startingPopulationCapped = 0;
                if (ships.Count < populationLimit)
                    newShipObj = Ship3D.GetFromPool(otherShipType, this);
                break;
            case ShipSprite.Faction.None:
                return null;
        }
        
        Ship3D newShip = newShipObj.GetComponent<Ship3D>();
        newShip.StartWaypointInvoke();

        return newShipObj;
    }

    /// <summary>
    /// Returns null unless the stud pile index is at least 7, the planet is below its cap and
    /// PlayShipProductionAnim returns true. The &amp;&amp; means the animation is only asked for
    /// when there is room. Update ignores the returned object.
    /// </summary>
    GameObject SpawnShip() {
        if (studPile.index < 7) return null;

        GameObject newShipObj = null;

        switch (faction) {
            case ShipSprite.Faction.DarkSide:
                startingPopulationCapped = 0;
                if (ships.Count < populationLimit && studPile.PlayShipProductionAnim()) {
                    newShipObj = Ship3D.GetFromPool(darkSideShipType, this);
                }
                break;
            case ShipSprite.Faction.Jedi:
                startingPopulationCapped = 0;
                if (ships.Count < populationLimit && studPile.PlayShipProductionAnim()) {
                    newShipObj = Ship3D.GetFromPool(jediShipType, this);
                }
                break;
            case ShipSprite.Faction.Other:
                startingPopulationCapped = 0;
                if (ships.Count < populationLimit && studPile.PlayShipProductionAnim()) {
                    newShipObj = Ship3D.GetFromPool(otherShipType, this);
                }
                break;
            case ShipSprite.Faction.None:
                return null;
        }
        
        return newShipObj;
    }

    public void AddShip(ShipSprite ss) {
    }
    /// <summary>
    /// The Contains check makes adding a ship twice do nothing. Only ships matching the stud pile's
    /// faction add a block to it. CheckAllegiance runs before IsUnderAttack, so it sees
    /// factionUnits as it was before this ship arrived.
    /// </summary>
    public void AddShip(Ship3D ss) {
        if (!ships.Contains(ss)) {
            ships.Add(ss);
            ss.orbitingPlanet = true;

            switch (ss.faction) {
                case ShipSprite.Faction.Jedi:
                    if (!shipsJedi.Contains(ss)) {
                        shipsJedi.Add(ss);
                    }
                    break;
                case ShipSprite.Faction.DarkSide:
                    if (!shipsDarkSide.Contains(ss)) {
                        shipsDarkSide.Add(ss);
                    }
                    break;
                case ShipSprite.Faction.Other:
                    if (!shipsOther.Contains(ss)) {
                        shipsOther.Add(ss);
                    }
                    break;
            }
            if (ss.faction == studPile.faction) {
                studPile.AddShipBlock();
            }
            
            CheckAllegiance();
            IsUnderAttack();
        }
    }

    public void RemoveShip(ShipSprite ss) {
    }
    /// <summary>
    /// The ship is removed from every list whatever its faction; List.Remove on a missing item just
    /// returns false.
    /// </summary>
    public void RemoveShip(Ship3D ss) {
        if (ss == null) return;

        launchTube.Remove(ss);
        
        ships.Remove(ss);
        
        shipsJedi.Remove(ss);
        shipsDarkSide.Remove(ss);
        shipsOther.Remove(ss);

        // A neutral planet left with no ships gets its full defence back, so a capture has to be
        // finished in one go.
        if (faction == ShipSprite.Faction.None && ships.Count == 0) {
            startingPopulationCapped = startingPopulation;
        }
        CheckAllegiance();
        IsUnderAttack();
    }

    /// <summary>
    /// Returns nothing; it recomputes factionUnits and underAttackCount from the lists, e.g. a Jedi
    /// planet with 4 Jedi, 2 DarkSide and 1 Other ship gets 4 and 3.
    /// </summary>
    public void IsUnderAttack() {
        switch (faction) {
            case ShipSprite.Faction.Jedi:
                factionUnits = shipsJedi.Count;
                underAttackCount = shipsDarkSide.Count + shipsOther.Count;
                break;
            case ShipSprite.Faction.DarkSide:
                factionUnits = shipsDarkSide.Count;
                underAttackCount = shipsJedi.Count + shipsOther.Count;
                break;
            case ShipSprite.Faction.Other:
                factionUnits = shipsOther.Count;
                underAttackCount = shipsJedi.Count + shipsDarkSide.Count;
                break;
            case ShipSprite.Faction.None:
                factionUnits = (int)startingPopulationCapped;
                underAttackCount = ships.Count;
                break;
        }
    }

    /// <summary>
    /// Ownership can change only while factionUnits is zero or less, and only to a faction holding
    /// a strict majority. With 3 DarkSide and 3 Jedi ships no branch matches and the faction stays;
    /// a neutral planet with 2 Jedi ships and no others turns Jedi.
    /// </summary>
    public ShipSprite.Faction CheckAllegiance() {
        if(factionUnits <= 0) {
            if(shipsDarkSide.Count > shipsJedi.Count && shipsDarkSide.Count > shipsOther.Count) {
                faction = ShipSprite.Faction.DarkSide;
            }
            else if(shipsJedi.Count > shipsDarkSide.Count && shipsJedi.Count > shipsOther.Count) {
                faction = ShipSprite.Faction.Jedi;
            }
            else if(shipsOther.Count > shipsDarkSide.Count && shipsOther.Count > shipsJedi.Count) {
                faction = ShipSprite.Faction.Other;
            }
        }

        return faction;
    }

    /// <summary>
    /// The faction parameter hides the field of the same name. A None faction leaves the list
    /// empty, so nothing is queued.
    /// </summary>
    public void Launch(float percent, Planet planet, ShipSprite.Faction faction) {
        if (!planetsAccessable.Contains(planet)) return;

        List<Ship3D> newFactionList = new List<Ship3D>();

        switch (faction) {
            case ShipSprite.Faction.DarkSide:
                newFactionList = shipsDarkSide;
                break;
            case ShipSprite.Faction.Jedi:
                newFactionList = shipsJedi;
                break;
            case ShipSprite.Faction.Other:
                newFactionList = shipsOther;
                break;
        }

        // The count is decremented once for each queued ship and the loop stops at zero or below,
        // so at least one ship goes. For example, 5 ships at 0.5 gives 2.5, 1.5, 0.5 and then
        // -0.5, which queues 3 ships, and a percent of 0 still sends 1.
        float shipsToLanuch = newFactionList.Count * percent;

        Ship3D[] listToSend = newFactionList.ToArray();
        foreach (Ship3D ss in listToSend) {
            ss.targetPlanet = planet;
            if (!launchTube.Contains(ss)) {
                launchTube.Add(ss);
            }

            // Only one repeating release runs per planet; its first call is delayed by a random 0
            // to 0.2 s.
            if (!IsInvoking("LaunchFromTube")) {
                InvokeRepeating("LaunchFromTube", Random.Range(0, 0.2f), launchRate);
            }

            shipsToLanuch -= 1;
            
            // The faction's character plays its attack animation only if it currently stands on
            // this planet; this runs once per queued ship.
            if (MiniFig.miniFigDict.Count > 0 && faction != ShipSprite.Faction.None) {
                if (MiniFig.miniFigDict[faction].currentPlanet == this) {
                    MiniFig.miniFigDict[faction].PlayAnimation(MiniFig.AnimationTypes.attack);
                }
            }

            if (shipsToLanuch <= 0) {
                break;   
            }
        }
    }

    /// <summary>
    /// Releases at most one ship per call and stops the repeating call once the tube is empty.
    /// </summary>
    public void LaunchFromTube() {
        if (launchTube.Count <= 0) {
            CancelInvoke("LaunchFromTube");
            return;
        }

        // Removing from launchTube inside this foreach works only because the loop breaks right
        // after the first ship; going on after the Remove would make the enumerator throw.
        foreach (Ship3D newShip in launchTube) {
            launchTube.Remove(newShip);
            newShip.orbitingPlanet = false;
            // Moves the ship 1 unit off the planet's centre on x, on the side it was already on.
            if (newShip.transform.position.x < transform.position.x) {
                newShip.transform.position = new Vector3(transform.position.x - 1, newShip.transform.position.y, newShip.transform.position.z);
            }
            else {
                newShip.transform.position = new Vector3(transform.position.x + 1, newShip.transform.position.y, newShip.transform.position.z);
            }

            Planet targetPlanet = newShip.targetPlanet;

            // A ship is sent to the target and taken out of this planet's lists only when its
            // current waypoint belongs to a planet other than the target; otherwise it only leaves
            // the tube.
            if (newShip.currentWaypoint.GetPlanet() != null) {
                if (targetPlanet != newShip.currentWaypoint.GetPlanet()) {
                    newShip.MoveToWaypoint(targetPlanet.waypoint);
                    RemoveShip(newShip);
                    if(faction == ShipSprite.Faction.DarkSide) { shipsDarkSide.Remove(newShip); }
                    else if(faction == ShipSprite.Faction.Jedi) { shipsJedi.Remove(newShip); }
                    else if(faction == ShipSprite.Faction.Other) { shipsOther.Remove(newShip); }
                }
            }

            break;
        }
    }

    /// <summary>
    /// Picks a fixed orbit waypoint by the larger of the z and y offsets: index 8 or 7 by the sign
    /// of z, and index 10 when the y offset is at least as large. These indices depend on the child
    /// order of the rotation prefab.
    /// </summary>
    public Waypoint GetClosestRotationWaypoint(Transform trans) {
        float z = transform.position.z - trans.position.z;
        float y = transform.position.y - trans.position.y;

        if (Mathf.Abs(z) > Mathf.Abs(y)) {
            if (z > 0) {
                return waypointsRot[8] as Waypoint;
            }
            else {
                return waypointsRot[7] as Waypoint;
            }
        }
        else {
            return waypointsRot[10] as Waypoint;
        }
    }
    /// <summary>
    /// Linear scan for the nearest orbit waypoint; it returns null only when waypointsRot is empty.
    /// </summary>
    public Waypoint GetClosestRotationWaypointAlt(Transform trans) {
        float lowestDist = 100000000;
        Waypoint closest = null;

        foreach (Waypoint w in waypointsRot) {
            Vector3 dist = w.transform.position - trans.position;
            if (dist.magnitude < lowestDist) {
                lowestDist = dist.magnitude;
                closest = w;
            }
        }
        return closest;
    }
    /// <summary>
    /// Returns the waypoint with the largest positive z offset from the planet, or null if none
    /// lies above the planet's z.
    /// </summary>
    public Waypoint GetLeftmostRotationWaypoint() {
        float highestDist = 0;
        Waypoint biggest = null;

        foreach (Waypoint w in waypointsRot) {
            float dist = w.transform.position.z - transform.position.z;
            if (dist > highestDist) {
                highestDist = dist;
                biggest = w;
            }
        }
        return biggest;
    }
    /// <summary>
    /// Mirror of the method above: the most negative z offset wins, and the result is null if no
    /// waypoint lies below the planet's z.
    /// </summary>
    public Waypoint GetRightmostRotationWaypoint() {
        float highestDist = 0;
        Waypoint biggest = null;

        foreach (Waypoint w in waypointsRot) {
            float dist = w.transform.position.z - transform.position.z;
            if (dist < highestDist) {
                highestDist = dist;
                biggest = w;
            }
        }
        return biggest;
    }

    public void Highlight() {
        if (!selectPlanetRenderer.enabled) {
            selectPlanetRenderer.enabled = true;
        }
    }
    public void Unhighlight() {
        selectPlanetRenderer.enabled = false;
    }

    /// <summary>
    /// Seconds until the faction's next real attack, 0.5 + 3 / ship count, so 1 ship waits 3.5 s
    /// and 6 ships wait 1 s. Callers only ask for a faction that has ships here, and any other
    /// faction value gets 0.5.
    /// </summary>
    public float GetAttackRate(ShipSprite.Faction faction) {
        float attackBonus = 0;
        switch (faction) {
            case ShipSprite.Faction.Jedi:
                attackBonus = 3f / shipsJedi.Count;
                break;
            case ShipSprite.Faction.DarkSide:
                attackBonus = 3f / shipsDarkSide.Count;
                break;
            case ShipSprite.Faction.Other:
                attackBonus = 3f / shipsOther.Count;
                break;
        }
        return 0.5f + attackBonus; 
    }

    /// <summary>
    /// Each faction's block runs on its own, so several factions can fire in the same frame. When a
    /// timer runs out it is reset even if no enemy is present. With two enemy factions,
    /// Random.Range(0, 2) returns 0 or 1 and picks one at random. Between real attacks AttackVisual
    /// fires cosmetic shots.
    /// </summary>
    public void AttackEnemiesCalculate() {

        if (shipsJedi.Count > 0) {
            attackCountJedi -= Time.deltaTime;
            if (attackCountJedi < 0) {
                attackCountJedi = GetAttackRate(ShipSprite.Faction.Jedi);
                if (shipsDarkSide.Count > 0 && shipsOther.Count > 0) {
                    if (Random.Range(0, 2) == 0) {
                        AttackInitiate(ShipSprite.Faction.Jedi, ShipSprite.Faction.DarkSide);
                    }
                    else {
                        AttackInitiate(ShipSprite.Faction.Jedi, ShipSprite.Faction.Other);
                    }
                }
                else if (shipsDarkSide.Count > 0) {
                    AttackInitiate(ShipSprite.Faction.Jedi, ShipSprite.Faction.DarkSide);
                }
                else if (shipsOther.Count > 0) {
                    AttackInitiate(ShipSprite.Faction.Jedi, ShipSprite.Faction.Other);
                }
            }
            else {
                if (shipsOther.Count > 0 || shipsDarkSide.Count > 0) {
                    AttackVisual(ShipSprite.Faction.Jedi);
                }
            }
        }
        
        if (shipsDarkSide.Count > 0) {
            attackCountDarkSide -= Time.deltaTime;
            if (attackCountDarkSide < 0) {
                attackCountDarkSide = GetAttackRate(ShipSprite.Faction.DarkSide);
                if (shipsJedi.Count > 0 && shipsOther.Count > 0) {
                    if (Random.Range(0, 2) == 0) {
                        AttackInitiate(ShipSprite.Faction.DarkSide, ShipSprite.Faction.Jedi);
                    }
                    else {
                        AttackInitiate(ShipSprite.Faction.DarkSide, ShipSprite.Faction.Other);
                    }
                }
                else if (shipsJedi.Count > 0) {
                    AttackInitiate(ShipSprite.Faction.DarkSide, ShipSprite.Faction.Jedi);
                }
                else if (shipsOther.Count > 0) {
                    AttackInitiate(ShipSprite.Faction.DarkSide, ShipSprite.Faction.Other);
                }
            }
            else {
                if (shipsOther.Count > 0 || shipsJedi.Count > 0) {
                    AttackVisual(ShipSprite.Faction.DarkSide);
                }
            }
        }

        if (shipsOther.Count > 0) {
            attackCountOther -= Time.deltaTime;
            if (attackCountOther < 0) {
                attackCountOther = GetAttackRate(ShipSprite.Faction.Other);
                if (shipsDarkSide.Count > 0 && shipsJedi.Count > 0) {
                    if (Random.Range(0, 2) == 0) {
                        AttackInitiate(ShipSprite.Faction.Other, ShipSprite.Faction.DarkSide);
                    }
                    else {
                        AttackInitiate(ShipSprite.Faction.Other, ShipSprite.Faction.Jedi);
                    }
                }
                else if (shipsDarkSide.Count > 0) {
                    AttackInitiate(ShipSprite.Faction.Other, ShipSprite.Faction.DarkSide);
                }
                else if (shipsJedi.Count > 0) {
                    AttackInitiate(ShipSprite.Faction.Other, ShipSprite.Faction.Jedi);
                }
            }
            else {
                if (shipsJedi.Count > 0 || shipsDarkSide.Count > 0) {
                    AttackVisual(ShipSprite.Faction.Other);
                }
            }
        }
    }

    /// <summary>
    /// Picks a random ship from each side; the integer Random.Range excludes its upper bound, so
    /// the index is valid whenever the list is non-empty, which AttackEnemiesCalculate checks
    /// before calling. The true flag marks this as a real shot, unlike AttackVisual's false.
    /// </summary>
    private void AttackInitiate(ShipSprite.Faction attacker, ShipSprite.Faction defender) {
        Ship3D shotFirer;
        switch (attacker) {
            case ShipSprite.Faction.Jedi:
                shotFirer = shipsJedi[Random.Range(0, shipsJedi.Count)];
                break;
            case ShipSprite.Faction.DarkSide:
                shotFirer = shipsDarkSide[Random.Range(0, shipsDarkSide.Count)];
                break;
            case ShipSprite.Faction.Other:
                shotFirer = shipsOther[Random.Range(0, shipsOther.Count)];
                break;
            default:
                shotFirer = shipsJedi[Random.Range(0, shipsJedi.Count)];
                break;
        }

        Ship3D target;
        switch (defender) {
            case ShipSprite.Faction.Jedi:
                target = shipsJedi[Random.Range(0, shipsJedi.Count)];
                break;
            case ShipSprite.Faction.DarkSide:
                target = shipsDarkSide[Random.Range(0, shipsDarkSide.Count)];
                break;
            case ShipSprite.Faction.Other:
                target = shipsOther[Random.Range(0, shipsOther.Count)];
                break;
            default:
                target = shipsJedi[Random.Range(0, shipsJedi.Count)];
                break;
        }

        shotFirer.Fire(target, true);
    }

    /// <summary>
    /// One timer shared by all factions on this planet: the first cosmetic shot waits 0.9 s, later
    /// ones 0.3 s.
    /// </summary>
    float visualAttack = 0.9f;
    private void AttackVisual(ShipSprite.Faction attacker) {
        visualAttack -= Time.deltaTime;
        if (visualAttack > 0) {
            return;
        }
        // Cosmetic shots are skipped while fewer than 5 pooled shots are free, so they never take
        // the last few.
        if (Shot.objectPoolFree.Count < 5) {
            return;
        }

        Ship3D shotFirer;
        switch (attacker) {
            case ShipSprite.Faction.Jedi:
                shotFirer = shipsJedi[Random.Range(0, shipsJedi.Count)];
                break;
            case ShipSprite.Faction.DarkSide:
                shotFirer = shipsDarkSide[Random.Range(0, shipsDarkSide.Count)];
                break;
            case ShipSprite.Faction.Other:
                shotFirer = shipsOther[Random.Range(0, shipsOther.Count)];
                break;
            default:
                shotFirer = shipsJedi[Random.Range(0, shipsJedi.Count)];
                break;
        }
        // The ship fires at itself with the false flag, which gives a visual effect only.
        shotFirer.Fire(shotFirer, false);
        visualAttack = 0.3f;
    }

    /// <summary>
    /// The angle is taken in the z-y plane. For a target straight along +z, diff normalises to (-1,
    /// 0), atan2 gives π, (π + π) / 2π × 360 = 360, and adding 90 gives 450, which is the same as
    /// 90°. Length and texture tiling both use distance × 5, so the pattern repeats instead of
    /// stretching. The 0.5 width set first is then replaced by 1.5 for a solid beam to a reachable
    /// planet, or 0.4 for a dotted one.
    /// </summary>
    public void DrawAttackBeam(Planet planet) {
        float distance = Vector3.Distance(transform.position, planet.transform.position);
        attackBeam.transform.position = transform.position + Vector3.right * 2;
        Vector2 diff = new Vector2(transform.position.z - planet.transform.position.z, transform.position.y - planet.transform.position.y);
        diff.Normalize();
        float angle = Mathf.Atan2(diff.y, diff.x);
        attackBeam.transform.rotation = Quaternion.Euler(0, 270, (angle + Mathf.PI) / (Mathf.PI * 2) * 360 + 90);
        attackBeam.transform.localScale = new Vector3(0.5f, distance * 5, 1);

        if (planetsAccessable.Contains(planet)) {
            attackBeam.transform.localScale = new Vector3(1.5f, distance * 5, 1);
            attackBeam.GetComponentInChildren<Renderer>().material = Resources.Load("Beams/beam" + InputHelper.inputFaction.ToString()) as Material;
        } else {
            attackBeam.transform.localScale = new Vector3(0.4f, distance * 5, 1);
            attackBeam.GetComponentInChildren<Renderer>().material = Resources.Load("Beams/beam" + InputHelper.inputFaction.ToString() + "Dotted") as Material;
        }
        attackBeam.GetComponentInChildren<Renderer>().material.mainTextureScale = new Vector2(1, distance * 5);
    }

    /// <summary>
    /// Points the beam at InputHelper.lastPos and always uses the dotted material; unlike
    /// DrawAttackBeam, it leaves the beam's position unchanged.
    /// </summary>
    public void DrawAttackBeamMouse() {
        float distance = Vector3.Distance(transform.position, InputHelper.lastPos);
        Vector2 diff = new Vector2(transform.position.z - InputHelper.lastPos.z, transform.position.y - InputHelper.lastPos.y);
        diff.Normalize();
        float angle = Mathf.Atan2(diff.y, diff.x);
        attackBeam.transform.rotation = Quaternion.Euler(0, 270, (angle + Mathf.PI) / (Mathf.PI * 2) * 360 + 90);
        attackBeam.transform.localScale = new Vector3(0.5f, distance * 5, 1);
        attackBeam.GetComponentInChildren<Renderer>().material = Resources.Load("Beams/beam" + InputHelper.inputFaction.ToString() + "Dotted") as Material;
        attackBeam.GetComponentInChildren<Renderer>().material.mainTextureScale = new Vector2(1, distance * 5);
    }

    /// <summary>
    /// The target's x is forced to 0 before measuring, so only its y and z come from the argument;
    /// the beam is always dotted.
    /// </summary>
    public void DrawAttackBeamManual(Vector3 targetPos) {
        targetPos = new Vector3(0, targetPos.y, targetPos.z);
        float distance = Vector3.Distance(transform.position, targetPos);
        Vector2 diff = new Vector2(transform.position.z - targetPos.z, transform.position.y - targetPos.y);
        diff.Normalize();
        float angle = Mathf.Atan2(diff.y, diff.x);
        attackBeam.transform.rotation = Quaternion.Euler(0, 270, (angle + Mathf.PI) / (Mathf.PI * 2) * 360 + 90);
        attackBeam.transform.localScale = new Vector3(0.5f, distance * 5, 1);
        attackBeam.GetComponentInChildren<Renderer>().material = Resources.Load("Beams/beam" + InputHelper.inputFaction.ToString() + "Dotted") as Material;
        attackBeam.GetComponentInChildren<Renderer>().material.mainTextureScale = new Vector2(1, distance * 5);
    }

    /// <summary>
    /// Hides the beam with the same parked values Start used.
    /// </summary>
    public void HideAttackBeam() {
        attackBeam.transform.position = transform.position + Vector3.right * 2;
        attackBeam.transform.localScale = new Vector3(2, 0, 2);
    }

    /// <summary>
    /// Sets the pause flag on every planet in planetList.
    /// </summary>
    public static void Pause(bool pausePlanets) {
        foreach(Planet p in planetList) {
            p.pause = pausePlanets;
        }
    }

    /// <summary>
    /// Sums populationLimit over planets whose stud pile, not the planet itself, has the given
    /// faction.
    /// </summary>
    public static int PopulationLimit(ShipSprite.Faction factionPop) {
        int total = 0;
        foreach(Planet p in planetList) {
            if (p.studPile.faction == factionPop) {
                total += p.populationLimit;
            }
        }
        return total;
    }

    /// <summary>
    /// Sums populationLimit over every registered planet, whatever its owner.
    /// </summary>
    public static int PopulationLimitAll() {
        int total = 0;
        foreach (Planet p in planetList) {
            total += p.populationLimit;
        }
        return total;
    }
}
