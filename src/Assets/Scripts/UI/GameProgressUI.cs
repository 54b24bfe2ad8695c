using UnityEngine;

//A side's progress through its levels, from the save data, drawn round the side's chunk
public class GameProgressUI : MonoBehaviour {
	
	public ShipSprite.Faction faction = ShipSprite.Faction.Jedi;
	[HideInInspector]
	public float progress = 0;
	
	LineCircle lineCircle;
	
	void Start () {
		UpdateCircle();
	}
	
	public void UpdateCircle () {
		if(lineCircle == null) {
			lineCircle = GetComponent<LineCircle>();
			lineCircle.lineType = faction == ShipSprite.Faction.Jedi ? LineCircle.LineType.Jedi : LineCircle.LineType.DarkSide;
			lineCircle.SetUp();
		}
		
		//Level 1 is open from the start; 23 levels in all
		progress = (SaveHelper.GetLevelsUnlocked(faction) - 1) / 22f;
		lineCircle.endSegment = lineCircle.lengthOfLineRenderer * progress;
		lineCircle.UpdateCircle();
	}
}
