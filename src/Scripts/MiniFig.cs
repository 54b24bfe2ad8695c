using UnityEngine;
using System.Collections.Generic;

//The minifig of a side, beside its home planet. Registers itself by faction; its name
//(without "(Clone)") names its circle prefab for the end of a level.
public class MiniFig : MonoBehaviour {
	
	public enum AnimationTypes { attack, win, lose }
	
	public static Dictionary<ShipSprite.Faction, MiniFig> miniFigDict = new Dictionary<ShipSprite.Faction, MiniFig>();
	
	public ShipSprite.Faction faction = ShipSprite.Faction.Jedi;
	[HideInInspector]
	public Planet currentPlanet;
	
	void Awake () {
		gameObject.name = gameObject.name.Replace("(Clone)", "");
		miniFigDict[faction] = this;
	}
	
	public void PlayAnimation (AnimationTypes type) {
		animation.CrossFade(type.ToString());
	}
}
