/*
 * Rules tests: level Jedi01 is used as a fixture to call game methods directly. They cover
 * waypoint routes and black-hole danger, AI target choice with fixed dice, pool-based ships, shots
 * and explosions, sprite-animation timing, stud piles, save bounds and cut-scene names. Several
 * tests stop the AI first, so only the test's own calls change the board.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : LevelTests {
	[Fact]
	public void WaypointsRouteThroughLinksAvoidBlackHolesAndFallBackToTheTarget () {
		StartLevel("Jedi01", 1);
		Planet home = P("Tatooine"), naboo = P("Naboo"), enemy = P("Mustafar");
		// Tatooine links to three planets, and Mustafar is not among them.
		Assert.Equal(new[] { "Geonosis", "Hoth", "Naboo" }, home.planetsAccessable.Select(p => p.name).OrderBy(n => n));
		Assert.DoesNotContain(enemy, home.planetsAccessable);

		// A route to Mustafar takes 4 waypoints: a Default one, one at a planet linked to
		// Tatooine, then on to Mustafar's own.
		Waypoint[] route = home.waypoint.GetPathWaypoint(enemy.waypoint).ToArray();
		Assert.Equal(Waypoint.WaypointType.Default, route[0].type);
		Assert.Equal(enemy.waypoint, route.Last());
		Assert.Equal(4, route.Length);
		Assert.Contains(route[1].planet, home.planetsAccessable);

		Assert.Contains(enemy.waypoint.GetPathWaypointIncludingPlanets(home.waypoint).Peek().planet, enemy.planetsAccessable);
		// A path from a waypoint to itself is that waypoint alone.
		Assert.Equal(new[] { enemy.waypoint }, enemy.waypoint.GetPathWaypointIncludingPlanets(enemy.waypoint).ToArray());

		Waypoint alone = new GameObject("alone").AddComponent<Waypoint>();
		// With no link to the target, the path falls back to the target alone.
		Assert.Equal(new[] { alone }, home.waypoint.GetPathWaypoint(alone).ToArray());

		Waypoint toNaboo = home.waypoint.connectedWaypoints.First(w => w.connectedWaypoints.Contains(naboo.waypoint));
		// The object named BlackHole is placed half a unit above a waypoint on the way to Naboo.
		// Naboo then drops out of the danger-free planets but stays among the linked ones.
		new GameObject("BlackHole").transform.position = toNaboo.transform.position + Vector3.up * 0.5f;
		home.waypoint.CheckForBlackHoles();
		Assert.True(toNaboo.dangerous);
		Assert.DoesNotContain(naboo, home.waypoint.GetConnectedPlanetsWithoutDanger());
		Assert.Contains(naboo, home.waypoint.GetConnectedPlanets());
	}

	// the AI's next move with its tactic and dice set: the one planet it sends ships to, if any
	Planet AIAttacks (EnemyAIBasic.Tactic tactic, int dice) {
		EnemyAIBasic ai = Find<EnemyAIBasic>(a => true);
		ai.CancelInvoke();
		// Turning off both rolls and setting the dice fixes the AI's choice. SingleOrDefault gives
		// null if no ship left and throws if ships went to more than one planet.
		ai.rollDiceEnable = ai.rollDice2Enable = false;
		ai.dice2 = 0;
		ai.dice = dice;
		ai.tacticOpening = tactic;
		ai.Invoke("PerformAction", 0);
		Wait(0.1f);
		Planet home = P("Mustafar");
		return Engine.FindAll<Ship3D>().Where(s => s.gameObject.active && s.faction == ShipSprite.Faction.DarkSide && s.targetPlanet != home).Select(s => s.targetPlanet).Distinct().SingleOrDefault();
	}

	[Fact]
	public void TheAIPicksItsTargetByItsStandingItsTacticAndItsDice () {
		StartLevel("Jedi01", 1);
		P("Hoth").transform.position += Vector3.down * 2;
		Assert.Equal(P("Hoth"), AIAttacks(EnemyAIBasic.Tactic.Passive, 0));

		// Each case reloads the level, so changes made for the previous case do not carry over.
		StartLevel("Jedi01", 1);
		P("Naboo").faction = P("Geonosis").faction = ShipSprite.Faction.Jedi;
		Assert.Equal(P("Hoth"), AIAttacks(EnemyAIBasic.Tactic.Passive, 7));

		StartLevel("Jedi01", 1);
		P("Naboo").factionUnits = 3;
		Assert.Equal(P("Hoth"), AIAttacks(EnemyAIBasic.Tactic.Agresssive, 0));

		// with no planet under half full, any one will do
		StartLevel("Jedi01", 1);
		P("Naboo").factionUnits = 8;
		P("Hoth").factionUnits = 6;
		Assert.Equal(P("Naboo"), AIAttacks(EnemyAIBasic.Tactic.Agresssive, 0));

		// a home more than three quarters full counts as well defended
		StartLevel("Jedi01", 1);
		P("Naboo").factionUnits = 3;
		P("Mustafar").factionUnits = 8;
		Assert.Equal(P("Naboo"), AIAttacks(EnemyAIBasic.Tactic.Defensive, 5));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void AMoveAllOrderPassesOverAShipFallingIntoABlackHole () {
		StartLevel("Jedi01", 1);
		StopAI();
		Planet naboo = P("Naboo");
		GameObject falling = Ship3D.objectPoolActive[0];
		falling.GetComponent<Ship3D>().BlackHoleDeath(naboo.transform.position);
		Ship3D.SetTargetWaypointAll(naboo.waypoint);
		// The falling ship is left out; every other active ship must take Naboo's waypoint.
		Assert.All(Ship3D.objectPoolActive.Where(s => s != falling), s => Assert.Equal(naboo.waypoint, s.GetComponent<Ship3D>().targetWaypoint));
	}

	[Fact]
	public void ASpriteAnimHoldsEachFrameForItsDelay () {
		GameObject go = GamePrefabs.Shape("anim", null, Vector3.zero);
		SpriteAnim anim = new SpriteAnim(go, 4, 1);
		anim.addAnimation("run", new[] { 0, 1, 2, 3 }, new int[0], new SpriteAnim.AnimDoneDel[0], 0.09f, false);
		anim.play("run");
		float[] shown = new float[4];
		for(int i = 0; i < 4; i++) {
			// The expected offsets hold when three steps stay under the 0.09 s delay and the
			// fourth reaches it.
			Engine.Frame(Play.step);
			anim.updateWithCallbacks();
			shown[i] = go.renderer.material.mainTextureOffset.x;
		}
		Assert.Equal(new[] { 0f, 0f, 0f, 0.25f }, shown);
	}

	[Fact]
	public void StudPilesOnlyMakeShipsWhenFullAndOnlyBuildForTheirPlanetsSide () {
		StartLevel("Jedi01", 1);
		StopAI();
		StudPile full = P("Tatooine").studPile, empty = P("Naboo").studPile;
		Wait(1);
		Assert.True(full.PlayShipProductionAnim());
		// Right after playing, a pile does not play again until more time has passed.
		Assert.False(full.PlayShipProductionAnim());
		Wait(1);
		Assert.True(full.PlayShipProductionAnim());

		Assert.False(empty.PlayShipProductionAnim());
		empty.ApplyFaction(ShipSprite.Faction.Jedi);
		// Adding to an empty pile leaves it at 0. Adding to a full one keeps it at 7, with exactly
		// 7 blocks shown.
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
			// Max ignores frames where explosions return to the pool and the free count rises.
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
		// The lesser Bronze set second does not replace Silver, stored as 2.
		Assert.Equal(2, SaveHelper.GetMedalsUnlocked()[4]);
		SaveHelper.SetLevelsUnlocked(30);
		SaveHelper.SetLevelsUnlocked(5);
		SaveHelper.LoadData();
		// The lower 5 does not replace 30, and loading bounds it to 23 levels. The Dark Side save
		// stays apart at 1.
		Assert.Equal(23, SaveHelper.GetLevelsUnlocked());
		Assert.Equal(2, SaveHelper.GetMedalsUnlocked()[4]);
		Assert.Equal(1, SaveHelper.GetLevelsUnlocked(ShipSprite.Faction.DarkSide));
	}

	[Fact]
	public void EachLevelHasItsCutSceneAndTheFirstFiveTheirTutorials () {
		InputHelper.inputFaction = ShipSprite.Faction.DarkSide;
		LevelSelectUI.levelNumberCurrent = 4;
		// Each call moves on one level: 4 gives the fifth level with its tutorial, the next call
		// the sixth without one.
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
		// A click before the sides are shown leaves the faction at Jedi.
		Click(712, 384);
		Wait(1);
		Assert.Equal(ShipSprite.Faction.Jedi, InputHelper.inputFaction);
		ClickElement("titleScreenButton-03.png");
		Wait(3);
		Assert.Empty(dark.GetComponent<LineRenderer>().positions);
		// With 12 levels saved, the Jedi circle has 64 points and the Dark Side one has none.
		Assert.Equal(64, Find<GameProgressUI>(g => g.faction == ShipSprite.Faction.Jedi).GetComponent<LineRenderer>().positions.Length);
		Click(512, 60);
		Wait(3);
		Assert.Equal("menus", Application.loadedLevelName);
		Assert.Equal(ShipSprite.Faction.Jedi, InputHelper.inputFaction);
	}
}
