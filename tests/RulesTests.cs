using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : LevelTests {
	[Fact]
	public void WaypointsRouteThroughLinksAvoidBlackHolesAndFallBackToTheTarget () {
		StartLevel("Jedi01", 1);
		Planet home = P("Tatooine"), naboo = P("Naboo"), enemy = P("Mustafar");
		Assert.Equal(new[] { "Geonosis", "Hoth", "Naboo" }, home.planetsAccessable.Select(p => p.name).OrderBy(n => n));
		Assert.DoesNotContain(enemy, home.planetsAccessable);

		Waypoint[] route = home.waypoint.GetPathWaypoint(enemy.waypoint).ToArray();
		Assert.Equal(Waypoint.WaypointType.Default, route[0].type);
		Assert.Equal(enemy.waypoint, route.Last());
		Assert.Equal(4, route.Length);
		Assert.Contains(route[1].planet, home.planetsAccessable);

		Assert.Contains(enemy.waypoint.GetPathWaypointIncludingPlanets(home.waypoint).Peek().planet, enemy.planetsAccessable);
		Assert.Equal(new[] { enemy.waypoint }, enemy.waypoint.GetPathWaypointIncludingPlanets(enemy.waypoint).ToArray());

		Waypoint alone = new GameObject("alone").AddComponent<Waypoint>();
		Assert.Equal(new[] { alone }, home.waypoint.GetPathWaypoint(alone).ToArray());

		Waypoint toNaboo = home.waypoint.connectedWaypoints.First(w => w.connectedWaypoints.Contains(naboo.waypoint));
		new GameObject("BlackHole").transform.position = toNaboo.transform.position + Vector3.up * 0.5f;
		home.waypoint.CheckForBlackHoles();
		Assert.True(toNaboo.dangerous);
		Assert.DoesNotContain(naboo, home.waypoint.GetConnectedPlanetsWithoutDanger());
		Assert.Contains(naboo, home.waypoint.GetConnectedPlanets());
	}

	[Fact]
	public void StudPilesOnlyMakeShipsWhenFullAndOnlyBuildForTheirPlanetsSide () {
		StartLevel("Jedi01", 1);
		StopAI();
		StudPile full = P("Tatooine").studPile, empty = P("Naboo").studPile;
		Wait(1);
		Assert.True(full.PlayShipProductionAnim());
		Assert.False(full.PlayShipProductionAnim());
		Wait(1);
		Assert.True(full.PlayShipProductionAnim());

		Assert.False(empty.PlayShipProductionAnim());
		empty.ApplyFaction(ShipSprite.Faction.Jedi);
		empty.AddShipBlock();
		Assert.Equal(0, empty.index);
		full.AddShipBlock();
		Assert.Equal(7, full.index);
		Assert.Equal(7, full.blocks.Count(b => b.renderer.enabled));
	}

	[Fact]
	public void AKillingShotWhoseTargetIsAlreadyGoneKillsNothing () {
		StartLevel("Jedi01", 1);
		StopAI();
		Ship3D jedi = P("Tatooine").shipsJedi[0], dark = P("Mustafar").shipsDarkSide[0];
		int free = Shot.objectPoolFree.Count;
		jedi.Fire(dark, true);
		dark.Explode();
		// each blast that goes off takes one from the pool: the shot must not blow the gone ship up again
		int blasts = 1, left = Explosion.objectPoolFree.Count;
		for(int i = 0; i < 90; i++) {
			Engine.Frame(Play.step);
			blasts += System.Math.Max(0, left - Explosion.objectPoolFree.Count);
			left = Explosion.objectPoolFree.Count;
		}
		Assert.Equal(1, blasts);
		Assert.Equal(free, Shot.objectPoolFree.Count);
		Assert.Empty(Shot.objectPoolActive);
	}

	[Fact]
	public void SavesKeepTheBestMedalAndReloadWithinBounds () {
		SaveHelper.SetMedalsUnlocked(4, PlanetSelect.Medals.Silver);
		SaveHelper.SetMedalsUnlocked(4, PlanetSelect.Medals.Bronze);
		Assert.Equal(2, SaveHelper.GetMedalsUnlocked()[4]);
		SaveHelper.SetLevelsUnlocked(30);
		SaveHelper.SetLevelsUnlocked(5);
		SaveHelper.LoadData();
		Assert.Equal(23, SaveHelper.GetLevelsUnlocked());
		Assert.Equal(2, SaveHelper.GetMedalsUnlocked()[4]);
		Assert.Equal(1, SaveHelper.GetLevelsUnlocked(ShipSprite.Faction.DarkSide));
	}

	[Fact]
	public void EachLevelHasItsCutSceneAndTheFirstFiveTheirTutorials () {
		InputHelper.inputFaction = ShipSprite.Faction.DarkSide;
		LevelSelectUI.levelNumberCurrent = 4;
		Assert.Equal("DarkSideCutScene01", LevelSelectUI.GetNextCutScene());
		Assert.Equal("DarkSide05Tut", LevelSelectUI.selectedLevel);
		Assert.Equal("DarkSideCutScene01", LevelSelectUI.GetNextCutScene());
		Assert.Equal("DarkSide06", LevelSelectUI.selectedLevel);
		LevelSelectUI.levelNumberCurrent = 15;
		Assert.Equal("DarkSideCutScene02", LevelSelectUI.GetNextCutScene());
		Assert.Equal("DarkSide16", LevelSelectUI.selectedLevel);
		Assert.Equal("DarkSideCutScene03", LevelSelectUI.GetCutScene(21));
	}

	[Fact]
	public void SidesAreOnlyPickedOnceShownAndShowTheirOwnProgress () {
		SaveHelper.SetLevelsUnlocked(12);
		Start("menus");
		Wait(3);
		GameProgressUI dark = Find<GameProgressUI>(g => g.faction == ShipSprite.Faction.DarkSide);
		Click(712, 384);
		Wait(1);
		Assert.Equal(ShipSprite.Faction.Jedi, InputHelper.inputFaction);
		ClickElement("titleScreenButton-03.png");
		Wait(3);
		Assert.Empty(dark.GetComponent<LineRenderer>().positions);
		Assert.Equal(64, Find<GameProgressUI>(g => g.faction == ShipSprite.Faction.Jedi).GetComponent<LineRenderer>().positions.Length);
		Click(512, 60);
		Wait(3);
		Assert.Equal("menus", Application.loadedLevelName);
		Assert.Equal(ShipSprite.Faction.Jedi, InputHelper.inputFaction);
	}
}
