using UnityEngine;
using System.Collections.Generic;

//The pile of lego blocks on top of a planet. It follows its planet: when the planet changes side
//it comes down block by block, takes the new side and is built up again by that side's ships.
//Ships are only made while the pile is full.
public class StudPile : MonoBehaviour {
	
	public static List<StudPile> studPiles = new List<StudPile>();
	
	public const int fullIndex = 7;
	
	[HideInInspector]
	public Planet planet;
	public ShipSprite.Faction faction = ShipSprite.Faction.None;
	public int index = 0;
	
	//One block object per level of the pile, bottom first
	public GameObject[] blocks;
	
	public float blockDownTime = 0.25f;
	public float blockBuildTime = 1f;
	public float productionAnimTime = 0.5f;
	
	float blockTimer;
	float productionAnimEnd;
	
	void Awake () {
		studPiles.Add(this);
		UpdateBlocks();
	}
	
	void Update () {
		if(planet == null) return;
		
		if(planet.faction != faction) {
			//Come down, then take the planet's side
			blockTimer -= Time.deltaTime;
			if(blockTimer > 0) return;
			blockTimer = blockDownTime;
			if(index > 0) {
				index--;
				UpdateBlocks();
				AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.LegoLoose, transform.position);
			}
			else {
				ApplyFaction(planet.faction);
			}
			return;
		}
		
		//Built up by the ships of its side orbiting the planet
		int builders = BuildingShips();
		if(faction == ShipSprite.Faction.None || index >= fullIndex || builders == 0) return;
		blockTimer -= Time.deltaTime * builders;
		if(blockTimer <= 0) {
			blockTimer = blockBuildTime;
			AddShipBlock();
		}
	}
	
	int BuildingShips () {
		switch(faction) {
		case ShipSprite.Faction.Jedi:
			return planet.shipsJedi.Count;
		case ShipSprite.Faction.DarkSide:
			return planet.shipsDarkSide.Count;
		case ShipSprite.Faction.Other:
			return planet.shipsOther.Count;
		}
		return 0;
	}
	
	public void ApplyFaction (ShipSprite.Faction newFaction) {
		faction = newFaction;
		blockTimer = blockBuildTime;
		UpdateBlocks();
	}
	
	public void SetToFull () {
		index = fullIndex;
		UpdateBlocks();
	}
	
	public void AddShipBlock () {
		if(index >= fullIndex || (planet != null && planet.faction != faction)) return;
		index++;
		UpdateBlocks();
		AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.LegoBuild, transform.position);
	}
	
	public bool PlayShipProductionAnim () {
		if(index < fullIndex || Time.time < productionAnimEnd) return false;
		productionAnimEnd = Time.time + productionAnimTime;
		AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.TowerOpen, transform.position);
		return true;
	}
	
	void UpdateBlocks () {
		if(blocks == null) return;
		for(int i = 0; i < blocks.Length; i++) {
			blocks[i].renderer.enabled = i < index;
		}
	}
}
