/*
 * Menu and cheat-screen tests: they run the title, side selection and options through on-screen
 * clicks, then check the statics, the save, the progress circles and the metrics logged in
 * Playtomic.calls. ToFactionSelect is the shared path from title to side selection; TypeCode
 * presses cheat digits by button name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	GameProgressUI Side (ShipSprite.Faction f) { return Find<GameProgressUI>(g => g.faction == f); }

	void ToFactionSelect () {
		Start("menus");
		Wait(3);
		ClickElement("titleScreenButton-03.png");
		Wait(3);
	}

	[Fact]
	public void TitleToMapPickingTheDarkSide () {
		Start("menus");
		Wait(0.5f);
		ClickElement("titleScreenButton-03.png");
		Wait(3);
		Assert.Null(Element("title-fg.png"));
		Assert.False(MenuUI.menuUI.goTitleScreenAlpha[0].renderer.enabled);
		// Only once the sides are shown does the Jedi side carry its progress line.
		Assert.True(Side(ShipSprite.Faction.Jedi).GetComponent<LineRenderer>() != null);
		// ClickAt needs a screen point, so the Dark Side marker is checked to lie inside the
		// screen first.
		Vector3 dark = OnScreen(Side(ShipSprite.Faction.DarkSide).transform);
		Assert.InRange(dark.x, 0, UnityEngine.Screen.width);
		Assert.InRange(dark.y, 0, UnityEngine.Screen.height);
		ClickAt(Side(ShipSprite.Faction.DarkSide).transform);
		Wait(3);
		Assert.Equal("levelSelect", Application.loadedLevelName);
		Assert.Equal(ShipSprite.Faction.DarkSide, InputHelper.inputFaction);
		Assert.Equal(ShipSprite.Faction.DarkSide, SaveHelper.faction);
		Assert.Contains("CustomMetric DarkSidepicked", Playtomic.calls);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void OptionsToggleSoundAndResetTheSaveOnlyAfterYes () {
		// With 12 levels saved, a reset to 1 can be seen.
		SaveHelper.SetLevelsUnlocked(12);
		ToFactionSelect();
		LineRenderer circle = Side(ShipSprite.Faction.Jedi).GetComponent<LineRenderer>();
		ClickElement("options-01.png");
		Wait(2);
		ClickElement("op-button-audio-07.png");
		Assert.True(AudioHelper.musicMute);
		Assert.NotNull(Element("mute-01.png"));
		ClickElement("op-button-audio-08.png");
		Assert.True(AudioHelper.sfxMute);
		Assert.NotNull(Element("mute-03.png"));
		// With both sounds muted, mute-03 replaces mute-01.
		Assert.Null(Element("mute-01.png"));

		ClickElement("op-button-return-01.png");
		Wait(1.5f);
		ClickElement("op-button-no-01.png");
		Wait(1.5f);
		Assert.NotNull(Element("options-bg-1.png"));
		Assert.Equal(12, SaveHelper.GetLevelsUnlocked());

		ClickElement("op-button-return-01.png");
		Wait(1.5f);
		ClickElement("op-button-yes-01.png");
		Wait(1.5f);
		Assert.Equal(1, SaveHelper.GetLevelsUnlocked());
		// After the reset, with one level unlocked, the Jedi circle draws no points.
		Assert.Empty(circle.positions);
		Assert.NotNull(Element("options-bg-1.png"));
		ClickElement("close-01.png");
		Wait(2.5f);
		Assert.NotNull(Element("lego-logo-01.png"));
		Assert.Equal(2, MenuUI.menuUI.sideGroup.Count);
		Assert.Equal(0, Engine.exceptionCount);
	}

	void TypeCode (params int[] digits) {
		foreach(int d in digits) ClickElement("cheat-button-0" + d + ".png");
	}

	[Fact]
	public void CheatScreenUnlocksEveryLevelOrRefusesAWrongCode () {
		Start("levelSelect");
		Wait(1);
		ClickElement("unlock-01.png");
		Wait(2);
		Assert.Equal("CheatScreen", Application.loadedLevelName);
		// After the code is typed twice, exactly one metric is recorded.
		TypeCode(3, 8, 7, 5);
		TypeCode(3, 8, 7, 5);
		Assert.NotNull(Element("cheat-screens-lu.png"));
		Assert.Single(Playtomic.calls, c => c == "CustomMetric LevelsCheatActivated");
		Assert.Equal(23, SaveHelper.GetLevelsUnlocked(ShipSprite.Faction.Jedi));
		Assert.Equal(23, SaveHelper.GetLevelsUnlocked(ShipSprite.Faction.DarkSide));

		TypeCode(1, 1, 1, 1);
		Assert.NotNull(Element("cheat-circle-wrong.png"));
		Assert.Null(Element("cheat-screens-lu.png"));
		// The most recently found one-shot source plays the refusal sound.
		AudioSource sound = Engine.FindAll<AudioSource>().Last(a => a.name == "One shot audio");
		Assert.StartsWith("Invalid", sound.clip.name);

		ClickElement("close-01.png");
		Wait(2);
		Assert.Equal("levelSelect", Application.loadedLevelName);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
