/*
 * Level-select map tests: the scene is loaded with save data set beforehand, then clicks, hovers
 * and waits check which planets open, where the options menu leads and how the transition camera
 * moves. Level and Shows read the static per-planet lists the map fills, indexed by planet number.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest {
	static PlanetSelect Level (int n) { return PlanetSelect.planetSelectList[n]; }

	/// <summary>
	/// Any status other than play, locked or gold falls through to the bronze object. The result is
	/// whether that object is drawn.
	/// </summary>
	static bool Shows (int n, string status) {
		PlanetStatusUI s = PlanetStatusUI.planetStatusUI[n];
		GameObject g = status == "play" ? s.play : status == "locked" ? s.locked : status == "gold" ? s.gold : s.bronze;
		return g.renderer.enabled;
	}

	[Fact]
	public void LevelSelectShowsTheMapAndOpensAnUnlockedPlanetOnly () {
		Start("levelSelect");
		Wait(1);
		Assert.Equal(23, Engine.FindAll<PlanetSelect>().Count);
		// Each of the 23 planets has one dot or bonus nub on the bar.
		Assert.Equal(23, UIToolkit.VisibleElements().Count(e => e.name.StartsWith("planet-select-bar-dot") || e.name.StartsWith("level-select-bonus-nub")));
		Assert.True(Shows(1, "play"));
		Assert.True(Shows(2, "locked"));

		// Planet 2 is locked on a fresh save, so clicking it leaves the map where it is.
		ClickAt(Level(2).transform);
		Wait(1.5f);
		Assert.Equal("levelSelect", Application.loadedLevelName);

		ClickAt(Level(1).transform);
		Wait(1.5f);
		Assert.Equal("JediCutScene01", Application.loadedLevelName);
		Assert.Equal("Jedi01Tut", LevelSelectUI.selectedLevel);
		Assert.Equal(1, LevelSelectUI.levelNumberCurrent);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void LevelSelectOpensALaterLevelWithoutTutorial () {
		// The save is written before Start, so the map reads these values as it loads.
		SaveHelper.SetMedalsUnlocked(3, PlanetSelect.Medals.Gold);
		SaveHelper.SetLevelsUnlocked(7);
		Start("levelSelect");
		Wait(1);
		Assert.True(Shows(3, "gold"));
		Assert.True(Shows(7, "play"));
		// A move alone, with no press, must set hovering.
		Command("move", OnScreen(Level(3).transform));
		Assert.True(PlanetStatusUI.planetStatusUI[3].hovering);
		ClickAt(Level(7).transform);
		Wait(1.5f);
		Assert.Equal("JediCutScene01", Application.loadedLevelName);
		Assert.Equal("Jedi07", LevelSelectUI.selectedLevel);
	}

	[Fact]
	public void LevelSelectOptionsMuteAndResetTheSaveAfterTheConfirm () {
		SaveHelper.SetLevelsUnlocked(5);
		Start("levelSelect");
		Wait(1);
		ClickElement("options-01.png");
		Wait(1);
		// Opening options pauses the game; going on to the menus sets timeScale back to 1.
		Assert.Equal(0, Time.timeScale);
		ClickElement("op-button-audio-07.png");
		ClickElement("op-button-audio-08.png");
		Assert.True(AudioHelper.musicMute && AudioHelper.sfxMute);
		Assert.NotNull(Element("mute-03.png"));
		ClickElement("op-button-return-01.png");
		Wait(1);
		// Return only asks for a confirmation; the save stays as it was until yes.
		Assert.Equal(5, SaveHelper.GetLevelsUnlocked());
		ClickElement("op-button-yes-01.png");
		Wait(1.5f);
		Assert.Equal(1, SaveHelper.GetLevelsUnlocked());
		Assert.Equal("menus", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LevelSelectOptionsGoBackToTheMenus () {
		Start("levelSelect");
		Wait(1);
		ClickElement("options-01.png");
		Wait(1);
		ClickElement("op-button-return-01.png");
		Wait(1);
		ClickElement("play-01.png");
		Wait(1.5f);
		Assert.Null(Element("options-bg-2.png"));
		Assert.Equal(1, Time.timeScale);
		ClickElement("options-01.png");
		Wait(1);
		ClickElement("Button-Faction-Select-1.png");
		Wait(1.5f);
		Assert.Equal("menus", Application.loadedLevelName);
	}

	[Fact]
	public void TransitionMovesToTheNextPlanetThenLoadsItsCutScene () {
		SaveHelper.SetLevelsUnlocked(11);
		Start("levelSelect");
		Wait(0.5f);
		// The transition reads these statics when it loads, so they are set before the load
		// command.
		LevelTransition.transitionFromPlanetNumber = 10;
		LevelTransition.transitionToPlanetNumber = 11;
		Play.Command("load levelTransition");
		Wait(1);
		// The camera is checked within 1 unit on z: at planet 10 after 1 s, at planet 11 after 5
		// s.
		Assert.Equal(Level(10).transform.position.z, Camera.main.transform.position.z, 1);
		Wait(4);
		Assert.Equal(Level(11).transform.position.z, Camera.main.transform.position.z, 1);
		Assert.Equal("levelTransition", Application.loadedLevelName);
		Wait(2.2f);
		Assert.Equal("JediCutScene02", Application.loadedLevelName);
		Assert.Equal("Jedi11", LevelSelectUI.selectedLevel);
	}
}
