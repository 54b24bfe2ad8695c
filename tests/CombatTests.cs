/*
 * Combat and level UI tests: each one starts a level through the LevelTests base, drives it with
 * the same frames and typed commands Play runs, then checks the game's counters, object pools and
 * renderers. Most of them hold the AI still first, so only the test's own moves change the level.
 * Screen positions are given in top-left pixels, as Play.Screen prints them, and several tests end
 * by asserting that Engine.exceptionCount is 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : LevelTests {
	/// <summary>
	/// Counts the lit bars of a row, the same way Play's Lit does.
	/// </summary>
	static int Lit (GameObject[] bars) { return bars.Count(b => b.renderer.enabled); }

	[Fact]
	public void ShipsMeetingAtAPlanetFightUntilOneSideIsLeft () {
		StartLevel("Jedi01", 1);
		StopAI();
		Planet naboo = P("Naboo");
		Assert.Equal(1f, P("Tatooine").GetAttackRate(ShipSprite.Faction.Jedi));
		Drag(P("Tatooine").transform, naboo.transform);
		Wait(7);
		P("Mustafar").Launch(0.5f, naboo, ShipSprite.Faction.DarkSide);
		// The pool's total is taken before the fight, so the check at the end shows that ships go
		// back to the pool and none are made or lost.
		int pool = Ship3D.objectPoolFree.Count + Ship3D.objectPoolActive.Count;
		bool shots = false, blasts = false;
		// Runs for at most 600 steps of 0.1 s, or 60 s, and stops once the other side holds the
		// planet alone or three ships are down; explosions are only watched in this loop.
		for(int i = 0; i < 600 && (naboo.shipsDarkSide.Count == 0 || naboo.shipsJedi.Count > 0) && Ship3D.darkSideShipsDestroyed + Ship3D.jediShipsDestroyed < 3; i++) {
			Wait(0.1f);
			shots |= Shot.objectPoolActive.Count > 0;
			blasts |= Explosion.objectPoolActive.Count > 0;
		}
		// Runs for up to another 60 s, until one side is gone from the planet.
		for(int i = 0; i < 600 && naboo.shipsDarkSide.Count > 0 && naboo.shipsJedi.Count > 0; i++) {
			Wait(0.1f);
			shots |= Shot.objectPoolActive.Count > 0;
		}
		Assert.True(shots && blasts);
		Assert.True(naboo.shipsJedi.Count == 0 || naboo.shipsDarkSide.Count == 0);
		int destroyed = Ship3D.jediShipsDestroyed + Ship3D.darkSideShipsDestroyed;
		Assert.True(destroyed >= 3);
		// For each side, the ships spawned minus the ships destroyed must equal the live count.
		Assert.Equal(Ship3D.jediShipsSpawned - Ship3D.jediShipsDestroyed, Ship3D.jediCount);
		Assert.Equal(Ship3D.darkSideShipsSpawned - Ship3D.darkSideShipsDestroyed, Ship3D.darkSideCount);
		Assert.Equal(Ship3D.objectPoolActive.Count, Ship3D.jediCount + Ship3D.darkSideCount);
		Assert.Equal(pool, Ship3D.objectPoolFree.Count + Ship3D.objectPoolActive.Count);
		// Ships back in the free pool must have every thruster animation turned off.
		Assert.All(Ship3D.objectPoolFree.SelectMany(go => go.GetComponent<Ship3D>().shipRenderers).SelectMany(r => r.GetComponentsInChildren<ThrusterAnim>()), t => Assert.False(t.enabled));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void EnergyBarsLightEachSidesShareOfTheWholePopulation () {
		StartLevel("Jedi01", 1);
		StopAI();
		EnergyBarController bars = Find<EnergyBarController>(b => true);
		Assert.Equal(2, Lit(bars.barsJedi));
		Assert.Equal(2, Lit(bars.barsDarkSide));
		Drag(P("Tatooine").transform, P("Naboo").transform);
		Wait(20);
		Assert.True(Ship3D.jediCount > 10);
		// One bar per five ships, rounded up: 12 ships give ceil(2.4) = 3 bars.
		Assert.Equal(Mathf.CeilToInt(Ship3D.jediCount / 5f), Lit(bars.barsJedi));
		Assert.Equal(10, Ship3D.darkSideCount);
		Assert.Equal(2, Lit(bars.barsDarkSide));
	}

	[Fact]
	public void EachPlayerShotChargesTheSpecialWeaponUntilFull () {
		StartLevel("Jedi01", 1);
		StopAI();
		SpecialWepIndicator indicator = Find<SpecialWepIndicator>(s => true);
		Ship3D jedi = P("Tatooine").shipsJedi[0], dark = P("Mustafar").shipsDarkSide[0];
		dark.Fire(dark, false);
		jedi.Fire(jedi, false);
		jedi.Fire(jedi, false);
		Wait(0.1f);
		// The other side's shot adds nothing, and two shots give 0.1, so 0.05 each; 20 more shots
		// would reach 1.1, which SpecialWepIndicator.Update clamps to 1.
		Assert.Equal(0.1f, SpecialWepIndicator.charge, 3);
		Assert.Equal(0.1f, indicator.chargeBar.transform.localScale.y, 3);
		Assert.False(indicator.readyObj.renderer.enabled);
		for(int i = 0; i < 20; i++) jedi.Fire(jedi, false);
		Wait(0.1f);
		Assert.Equal(1, SpecialWepIndicator.charge);
		Assert.True(indicator.readyObj.renderer.enabled);
	}

	[Fact]
	public void ABoxDragSelectsThePlayersPlanetsAndAClickSendsThem () {
		StartLevel("Jedi01", 1);
		StopAI();
		Planet home = P("Tatooine"), naboo = P("Naboo");
		HighlightBoxUI box = Find<HighlightBoxUI>(b => true);
		Play.Command("down 60 120");
		Play.Command("move 300 400");
		Play.Command("move 600 650");
		// The box stands midway between the press and the pointer: (60+600)/2 = 330 and
		// (120+650)/2 = 385.
		Assert.Contains("selection box at 330,385", Play.Screen());
		Assert.Contains(home, InputCollider.planetsSelected);
		Assert.True(home.selectPlanetRenderer.enabled);
		Assert.False(naboo.selectPlanetRenderer.enabled);
		Play.Command("up 600 650");
		// Letting go hides the box but keeps the selection, so the next click can send the ships.
		Assert.False(box.renderer.enabled);
		Assert.True(home.selectPlanetRenderer.enabled);
		ClickAt(naboo.transform);
		Wait(2);
		Assert.InRange(home.shipsJedi.Count, 3, 4);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void ThePointerLooksHoveringOverButtonsAndPlanetsOnly () {
		StartLevel("Jedi01", 1);
		Play.Command("move 300 120");
		Assert.False(CursorUI.hovering);
		UIObject pause = Element("pause-01.png");
		// Five pixels in from the pause button's top left puts the pointer inside it.
		Play.Command("move " + (int)(pause.rect.x + 5) + " " + (int)(pause.rect.y + 5));
		Assert.True(CursorUI.hovering);
		Play.Command("move 300 120");
		Assert.False(CursorUI.hovering);
		// Over a planet the hover lasts only for the frame CursorUI.ShowFrame marks, so moving
		// away clears it.
		Command("move", OnScreen(P("Naboo").transform));
		Assert.True(CursorUI.hovering);
		Play.Command("move 300 120");
		Assert.False(CursorUI.hovering);
	}

	[Fact]
	public void TestSceneButtonsMakeMoveAndExplode2DShips () {
		Start("TestUI");
		Wait(0.5f);
		ClickElement("play-01.png");
		Click(10, 10);
		Wait(2);
		Planet feluica = P("Feluica"), sixth = Planet.planetList[5];
		Assert.Equal(2, ShipSprite.objectPoolActive.Count);
		Assert.All(ShipSprite.objectPoolActive, s => Assert.Equal(feluica, s.GetComponent<ShipSprite>().currentWaypoint.GetPlanet()));
		Play.Command("key Space");
		Wait(20);
		Assert.All(ShipSprite.objectPoolActive, s => Assert.Equal(sixth, s.GetComponent<ShipSprite>().currentWaypoint.GetPlanet()));
		ClickElement("close-01.png");
		// Closing puts every 2D ship back in the free pool and sets off one explosion for each of
		// the two.
		Assert.Empty(ShipSprite.objectPoolActive);
		Assert.Equal(ShipSprite.OBJECT_AMOUNT, ShipSprite.objectPoolFree.Count);
		Assert.Equal(2, Explosion.objectPoolActive.Count);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
