/*
 * On Awake, looks up the material for the current level in the array that matches the faction
 * field and assigns it to every renderer in planetsToSwitch. If that array slot is null, every
 * renderer keeps the material it already has.
 */
using UnityEngine;

public class PlanetMatSwitcher : MonoBehaviour
{

    public Material[] jediPlanetMats;
    public Material[] darksidePlanetMats;
    public Renderer[] planetsToSwitch;
    public ShipSprite.Faction faction = ShipSprite.Faction.Jedi;

    // Use this for initialization
    void Awake ()
    {

        // Level1 is index zero of save data, so subtract 1
        if (GetLevelPlanetMat(LevelSelectUI.levelNumberCurrent - 1) == null)
	    {
            return;
        }
        
        int i = 0;
        for (i = 0; i < planetsToSwitch.Length; i++) {
            planetsToSwitch [i].material = GetLevelPlanetMat (LevelSelectUI.levelNumberCurrent - 1);
        }
    }
    
    /// <summary>
    /// lev is zero-based, so level 3 reads index 2. The faction field equal to
    /// ShipSprite.Faction.Jedi reads jediPlanetMats, and any other faction reads
    /// darksidePlanetMats. A null slot falls through to the final null return.
    /// </summary>
    private Material GetLevelPlanetMat(int lev) {
        if (faction == ShipSprite.Faction.Jedi && jediPlanetMats[lev] != null)
        {
            return jediPlanetMats [lev];
        }
        else if (faction != ShipSprite.Faction.Jedi && darksidePlanetMats[lev] != null)
        {
            return darksidePlanetMats [lev];
        }
        return null;
    }
}
