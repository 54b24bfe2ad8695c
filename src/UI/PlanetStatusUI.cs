/*
 * Shows one level's status badge. Start hides every sprite, then enables one background by faction
 * (swapped for levels above 20) and one marker from the saved medal, or a play or locked marker
 * when there is no medal. Setting hovering recolours the play marker, and only while it is
 * visible.
 */
using UnityEngine;

public class PlanetStatusUI : MonoBehaviour {

	public int levelNumber;
	
	public GameObject jediBg;
	public GameObject darkSideBg;
	
	public GameObject play;
	public GameObject locked;
	public GameObject gold;
	public GameObject silver;
	public GameObject bronze;
	
	bool hover;
	
	public bool hovering{
		get{
			return hover;
		}
		set{
			hover = value;
			UpdateMat();
		}
	}
	
	/// <summary>
	/// Indexed by levelNumber, so each instance's level must be below 24.
	/// </summary>
	static public PlanetStatusUI[] planetStatusUI = new PlanetStatusUI[24]; 
	
	void Awake(){
		planetStatusUI[levelNumber] = this;
	}
	
	// Use this for initialization
	void Start () {
		
		jediBg.renderer.enabled 	= false;
		darkSideBg.renderer.enabled = false;
		play.renderer.enabled 		= false;
		locked.renderer.enabled 	= false;
		gold.renderer.enabled 		= false;
		silver.renderer.enabled 	= false;
		bronze.renderer.enabled 	= false;
		
		if(InputHelper.inputFaction == ShipSprite.Faction.Jedi){
			if(levelNumber > 20)
				darkSideBg.renderer.enabled = true;
			else
				jediBg.renderer.enabled 	= true;
		}
		else{
			if(levelNumber > 20)
				jediBg.renderer.enabled 	= true;
			else
				darkSideBg.renderer.enabled = true;
		}
		
		// Medal values 1, 2 and 3 show bronze, silver and gold.
		if(SaveHelper.GetMedalsUnlocked()[levelNumber] == 1)
			bronze.renderer.enabled = true;
		else if(SaveHelper.GetMedalsUnlocked()[levelNumber] == 2)
			silver.renderer.enabled = true;
		else if(SaveHelper.GetMedalsUnlocked()[levelNumber] == 3)
			gold.renderer.enabled 	= true;
		else{
			// With no medal, only the level equal to the unlocked count shows play; for example,
			// with 4 unlocked, level 4 shows play and levels 5 and up show locked.
			if(SaveHelper.GetMedalsUnlocked()[levelNumber] == 0 && SaveHelper.GetLevelsUnlocked() == levelNumber)
				play.renderer.enabled 	= true;
			else
				locked.renderer.enabled = true;
		}
		
	}
	
	void UpdateMat(){
		// Only the play marker reacts to hover, so locked and medal badges are left alone.
		if(!play.renderer.enabled)return;
		if(hover){
			if(InputHelper.inputFaction == ShipSprite.Faction.Jedi)
				play.renderer.material.color = new Color (0.168f,0.411f,0.89f);	
			else
				play.renderer.material.color = new Color (0.89411765f,0.1764706f,0.1764706f);
		}
		else{
			play.renderer.material.color = Color.white;	
		}
	}
}
