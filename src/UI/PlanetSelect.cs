/*
 * Drives one planet on the level-select map. Each instance registers itself by level number in a
 * static table in Awake, spawns a ring background and a character circle beside the planet, and
 * reads its medal and unlocked state from SaveHelper. Start then draws a dotted beam to the next
 * planet once that planet is reachable, which relies on every planet's Awake having filled
 * planetSelectList first. Highlight and Unhighlight swap the ring material and run repeating lerps
 * that grow or shrink the circle. Setting lastLevelSelected pushes the choice into LevelSelectUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetSelect : MonoBehaviour {

	[HideInInspector]
	public enum Medals{Gold=3,Silver=2,Bronze=1,None=0};
	
	public int levelNumber;
	public string levelName;
	/// <summary>
	/// Indexed by levelNumber, so level numbers must be 0 to 25; slots with no planet in the scene
	/// stay null.
	/// </summary>
	public static PlanetSelect[] planetSelectList = new PlanetSelect[26];
	/// <summary>
	/// Filled in Awake order with every planet whose level is at or below the unlocked count.
	/// </summary>
	public static List<PlanetSelect> planetUnlockedList = new List<PlanetSelect>();
	
	static int lastLevSel = 0;
	
	/// <summary>
	/// Setting this also mirrors the value into LevelSelectUI and refreshes its buttons, so
	/// LevelSelectUI.instance must exist before any planet is highlighted.
	/// </summary>
	public static int lastLevelSelected{
		get{
			return lastLevSel;
		}
		set{
			lastLevSel = value;
			LevelSelectUI.lastSelectedPlanet = value;
			LevelSelectUI.instance.UpdateButtons();
		}
	}
	
	public Medals medal;
	[HideInInspector]
	public bool unlocked;
	bool selected;
	GameObject highlightBg;
	GameObject minifigCircle;
	
	void Awake(){
		// Built here so the circle exists before Highlight or the scale methods touch it; the
		// method caches its result, so later calls return the same object.
		GetMinifigCircle();
		planetSelectList[levelNumber] = this;
		highlightBg = (GameObject)Instantiate(Resources.Load("MapRings/planetBg"));
		// The ring sits 4 units to the right of the planet, while the circle sits 4 units to the
		// left.
		highlightBg.transform.localScale = 6 * transform.localScale;
		highlightBg.transform.position = this.transform.position + new Vector3(4,0,0);
		UpdateMat();
		
		// The saved value is cast straight to Medals, so 3, 2, 1 and 0 map to Gold, Silver, Bronze
		// and None.
		medal = (Medals) SaveHelper.GetMedalsUnlocked()[levelNumber];
		// The test uses >=, so the level equal to the unlocked count, the next one to play, also
		// counts as unlocked.
		if(SaveHelper.GetLevelsUnlocked() >= levelNumber){
			unlocked = true;
			planetUnlockedList.Add(this);
		}
	}
	
	/// <summary>
	/// Picks the ring material by state in priority order: selected, then captured (below the
	/// unlocked count), then unlocked (equal to it), else locked. For example, with 5 levels
	/// unlocked, level 3 gets captured, level 5 gets unlocked and level 7 gets locked.
	/// </summary>
	void UpdateMat(){
		Material mat;
		string planetTypeString = string.Empty;
		// Levels above 20 load the bonus variant of each material name.
		if(levelNumber > 20)planetTypeString = "bonus"; //bonus planets
		
		if(selected)mat = Resources.Load("MapRings/"+InputHelper.inputFaction+"/"+planetTypeString+"selected") as Material;
		else if(SaveHelper.GetLevelsUnlocked() > levelNumber) mat = Resources.Load("MapRings/"+InputHelper.inputFaction+"/"+planetTypeString+"captured") as Material;
		else if(SaveHelper.GetLevelsUnlocked() == levelNumber)mat = Resources.Load("MapRings/"+InputHelper.inputFaction+"/"+planetTypeString+"unlocked") as Material;
		else mat = Resources.Load("MapRings/"+InputHelper.inputFaction+"/"+planetTypeString+"locked") as Material;
		
		highlightBg.renderer.material = mat;
	}
	
	void Start () {
		// A beam is drawn only from a planet whose successor is at or below the unlocked count, so
		// the path stops at the frontier.
		if(SaveHelper.GetLevelsUnlocked() >= levelNumber+1 && levelNumber < 26){
			LineRenderer lr = gameObject.AddComponent<LineRenderer>();
			ShipSprite.Faction f = InputHelper.inputFaction; 
			// From level 20 on, the beam uses the opposite faction's style.
			if(levelNumber >= 20 && f == ShipSprite.Faction.Jedi)
				f = ShipSprite.Faction.DarkSide;
			else if(levelNumber >= 20 && f == ShipSprite.Faction.DarkSide)
				f = ShipSprite.Faction.Jedi;
			lr.material = new Material(Resources.Load("Beams/beam"+f+"DottedHoriz") as Material);
			lr.SetWidth(0.08f,0.08f);
			lr.SetVertexCount(2);
			lr.SetPosition(0,transform.position);
			lr.SetPosition(1,planetSelectList[levelNumber+1].transform.position);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame picks a random speed factor between 0.3 and 1.3, so the spin jitters.
		transform.RotateAround (transform.forward, Time.deltaTime * (1+UnityEngine.Random.Range(-0.7f,0.3f)));
	}
	void SetFactionColor(){
		
	}
	
	public ShipSprite.Faction factionEnemy = ShipSprite.Faction.DarkSide;
	
	/// <summary>
	/// Builds the circle on first call: the prefab is chosen by faction and by level band (up to
	/// 10, up to 20, above 20), and it starts at zero scale so MinifigScaleUp grows it in.
	/// </summary>
	public GameObject GetMinifigCircle () {
		if(minifigCircle != null){
			return minifigCircle;
		}
		
		if(levelNumber <= 10 && InputHelper.inputFaction == ShipSprite.Faction.Jedi)
			minifigCircle = (GameObject)Instantiate(Resources.Load("CharacterPrefabs/CirclesLevel/AnakinKidCircle"));
		else if(levelNumber <= 20 && InputHelper.inputFaction == ShipSprite.Faction.Jedi)
			minifigCircle = (GameObject)Instantiate(Resources.Load("CharacterPrefabs/CirclesLevel/GoldLeaderCircle"));
		else if(levelNumber > 20 && InputHelper.inputFaction == ShipSprite.Faction.Jedi)
			minifigCircle = (GameObject)Instantiate(Resources.Load("CharacterPrefabs/CirclesLevel/AnakinAdultCircle"));
		
		if(levelNumber <= 10 && InputHelper.inputFaction == ShipSprite.Faction.DarkSide)
			minifigCircle = (GameObject)Instantiate(Resources.Load("CharacterPrefabs/CirclesLevel/DarthMaulCircle"));
		else if(levelNumber <= 20 && InputHelper.inputFaction == ShipSprite.Faction.DarkSide)
			minifigCircle = (GameObject)Instantiate(Resources.Load("CharacterPrefabs/CirclesLevel/DarthVaderCircle"));
		else if(levelNumber > 20 && InputHelper.inputFaction == ShipSprite.Faction.DarkSide)
			minifigCircle = (GameObject)Instantiate(Resources.Load("CharacterPrefabs/CirclesLevel/ObiWanCircle"));
		
		minifigCircle.GetComponent<MinifigCircleUI>().tweenLoc = false;
		
		minifigCircle.transform.localScale = Vector3.zero;
		minifigCircle.transform.position = this.transform.position - new Vector3(4,0,0);
		
		return minifigCircle;
	}
	public void MinifigScaleUp(){
		// Called repeatedly by InvokeRepeating; each tick covers 16.65% of the remaining distance
		// to 0.52 of the planet's scale, so the circle eases in with no fixed end time.
		minifigCircle.transform.localScale = Vector3.Lerp(minifigCircle.transform.localScale, transform.localScale * 0.52f,0.1665f);
	}
	public void MinifigScaleDown(){
		minifigCircle.transform.localScale = Vector3.Lerp(minifigCircle.transform.localScale, Vector3.zero,0.1665f);
	}
	
	public void Highlight(){
		// Returns early while a scale-up is already running, so repeated hovers do not restart it;
		// during a level load it forces the unhighlighted state instead.
		if(IsInvoking("MinifigScaleUp"))return;
		if(LevelSelectUI.loading){
			CancelInvoke("MinifigScaleDown");
			CancelInvoke("MinifigScaleUp");
			Unhighlight();
			return;
		}
		
		selected = true;
		lastLevelSelected = levelNumber;
		UpdateMat();
		CancelInvoke("MinifigScaleDown");
		InvokeRepeating("MinifigScaleUp",0.0333f,0.0333f);
		// Saves this level as the last played as soon as it is highlighted.
		SaveHelper.SetLevelLastPlayed(levelNumber);
	}
	
	public void Unhighlight(){
		selected = false;
		
		UpdateMat();
		CancelInvoke("MinifigScaleUp");
		InvokeRepeating("MinifigScaleDown",0.0333f,0.0333f);
		
	}
}
