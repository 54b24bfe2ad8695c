/*
 * Holds the player's per-faction progress in static fields and stores it in PlayerPrefs: levels
 * unlocked, level last played, best medal per level and total time played. The static faction
 * field chooses which faction's values the parameterless getters and setters use. Each setter
 * writes everything back through SaveData at once. Until LoadData runs, the getters return the
 * field defaults.
 */
using UnityEngine;
public class SaveHelper  : MonoBehaviour
{
	
	static 	int	levelsUnlockedJedi = 1;

	static 	int	levelsUnlockedDarkSide = 1;

	/// <summary>
	/// Indexed by level number; only indices 1 to 23 are loaded and saved.
	/// </summary>
	static 	int[]	levelMedalsJedi = new int[25];

	static 	int[]	levelMedalsDarkSide = new int[25];


	public static ShipSprite.Faction faction = ShipSprite.Faction.Jedi;

	public static float		timePlayed = 0;
	
	public static int levelLastPlayedJedi = 1;
	public static int levelLastPlayedDarkSide = 1;
	
	public static void DeleteSaveData()
	{
		ClearAll();
	}
	
	/// <summary>
	/// Any faction other than Jedi reads the DarkSide count.
	/// </summary>
	public static int GetLevelsUnlocked()
	{
		if(faction == ShipSprite.Faction.Jedi)
		    return levelsUnlockedJedi;
		else
			return levelsUnlockedDarkSide;
	}
	
	public static int GetLevelsUnlocked(ShipSprite.Faction factionSel)
	{
		if(factionSel == ShipSprite.Faction.Jedi)
			return levelsUnlockedJedi;
		else
			return levelsUnlockedDarkSide;
	}

	
	public static int GetLevelLastPlayed()
	{
		if(faction == ShipSprite.Faction.Jedi)
			return levelLastPlayedJedi;
		else
			return levelLastPlayedDarkSide;
	}

	/// <summary>
	/// Only DarkSide gets the DarkSide medals, and every other faction gets the Jedi ones. The live
	/// array is returned, so a caller's writes are stored by the next SaveData.
	/// </summary>
	public static int[] GetMedalsUnlocked()
	{
		if(faction == ShipSprite.Faction.DarkSide)
		    return levelMedalsDarkSide;
		else
			return levelMedalsJedi;
	}

	
	public static void SetLevelLastPlayed(int levelNum)
	{
		if(faction == ShipSprite.Faction.Jedi)
		    levelLastPlayedJedi = levelNum;
		else
			levelLastPlayedDarkSide = levelNum;
			
		SaveData();
	}

	public static void SetMedalsUnlocked(int levelNum, PlanetSelect.Medals medal)
	{
		Debug.Log("Medal : " + (int)medal + " " + levelMedalsJedi[levelNum] + " " + levelMedalsDarkSide[levelNum]);
		if(faction == ShipSprite.Faction.Jedi)
		{
			// Only a better medal replaces the stored one: a stored 2 stays 2 when medal 1
			// arrives.
			if((int)medal > levelMedalsJedi[levelNum])
			   levelMedalsJedi[levelNum] = (int)medal;
		}
		else
		{
			if((int)medal > levelMedalsDarkSide[levelNum])
			   levelMedalsDarkSide[levelNum] = (int)medal;	
		}
		SaveData();
	}
	
	/// <summary>
	/// Also records the level as last played. The unlocked count only grows, and only a real
	/// increase is reported to TrackingHelper.
	/// </summary>
	public static void SetLevelsUnlocked(int levelNum)
	{	
		if(faction == ShipSprite.Faction.Jedi)
		{
		    levelLastPlayedJedi = levelNum;
		    if(levelNum > levelsUnlockedJedi)
			{
			   levelsUnlockedJedi = levelNum;
				TrackingHelper.LogLevelUnlocked(levelNum, ShipSprite.Faction.Jedi);
			}
		}
		else
		{
			levelLastPlayedDarkSide = levelNum;
			if(levelNum > levelsUnlockedDarkSide)
			{
			    levelsUnlockedDarkSide = levelNum;
				TrackingHelper.LogLevelUnlocked(levelNum, ShipSprite.Faction.DarkSide);
			}
		}
		SaveData();
	}
	
	public static void UpdateTime(float timeToAdd)
	{
		timePlayed += timeToAdd;
		SaveData();
	}
	
	public static void LoadData()
	{
		// When there is no "time" key yet, ClearAll writes default values so the reads below find
		// stored entries.
		if(!PlayerPrefs.HasKey("time"))
			ClearAll();
			
		timePlayed = PlayerPrefs.GetFloat("time");
		
		levelsUnlockedJedi = PlayerPrefs.GetInt("uj");
		levelsUnlockedDarkSide = PlayerPrefs.GetInt("ud");
		
		levelLastPlayedJedi = PlayerPrefs.GetInt("lpj");
		levelLastPlayedDarkSide = PlayerPrefs.GetInt("lpd");

		// A stored 0 becomes level 1, and below every level value is capped at 23.
		if(levelLastPlayedJedi == 0) levelLastPlayedJedi = 1;
		if(levelLastPlayedDarkSide == 0) levelLastPlayedDarkSide = 1;
		for(int i = 1; i < 24; i++)
		{
			levelMedalsJedi[i] = PlayerPrefs.GetInt("lj" + i);
			levelMedalsDarkSide[i] = PlayerPrefs.GetInt("ld" + i);
		}
        
		if(levelsUnlockedJedi > 23) levelsUnlockedJedi = 23;
		if(levelsUnlockedDarkSide > 23) levelsUnlockedDarkSide = 23;
		if(levelLastPlayedJedi > 23) levelLastPlayedJedi = 23;
		if(levelLastPlayedDarkSide > 23) levelLastPlayedDarkSide = 23;
	}
	
	public static void SaveData()
	{
		PlayerPrefs.SetFloat("time", timePlayed);
		
		PlayerPrefs.SetInt("uj", levelsUnlockedJedi);
		PlayerPrefs.SetInt("ud", levelsUnlockedDarkSide);
		
		PlayerPrefs.SetInt("lpj", levelLastPlayedJedi);
		PlayerPrefs.SetInt("lpd", levelLastPlayedDarkSide);
		
		for(int i = 1; i < 24; i++)
		{
			PlayerPrefs.SetInt("lj" + i, levelMedalsJedi[i]);
			PlayerPrefs.SetInt("ld" + i, levelMedalsDarkSide[i]);
		}
		
		PlayerPrefs.Save();
	}
	
	
	public static void ClearAll()
	{
		levelsUnlockedJedi = 1;
		levelsUnlockedDarkSide = 1;
		timePlayed = 0;
		// New 24-entry arrays cover the indices 1 to 23 that LoadData and SaveData use.
		levelMedalsJedi = new int[24];
		levelMedalsDarkSide = new int[24];
		levelLastPlayedJedi = 1;
		levelLastPlayedDarkSide = 1;		

		PlayerPrefs.SetFloat("time", timePlayed);		

		SaveData();
	}
	
	public static void UnlockAllLevels()
	{
		for(int i = 1; i < 24; i++)
		{
			// Unplayed levels get medal 1; better medals already earned are kept.
			if(levelMedalsJedi[i] == 0)
				levelMedalsJedi[i] = 1;
			
			if(levelMedalsDarkSide[i] == 0)
				levelMedalsDarkSide[i] = 1;
		}
		
		levelLastPlayedJedi = 23;
		levelLastPlayedDarkSide = 23;
		levelsUnlockedJedi = 23;
		levelsUnlockedDarkSide = 23;
		
		SaveData();
	}
}
