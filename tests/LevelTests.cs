/*
 * Level tests built on GameTest: StartLevel loads a numbered level with a fixed random seed, and
 * P, Drag, StopAI and WaitFor turn planet names into pointer commands and polled game-time waits.
 * PlayingTests uses them on Jedi01 to check cut-scene timing, where dragged ships go, planet
 * capture, AI targets, planet labels and the drumstick cheat. Win chains them: the AI is stopped
 * first, so only the player's orders move ships.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
	/// <summary>
	/// levelNumberCurrent is set before the scene loads, as level select does. Seeding Unity's
	/// Random makes the AI's random choices repeat from run to run. The half-second wait lets the
	/// scene start up before a test looks at it.
	/// </summary>
	protected void StartLevel (string level, int number) {
		LevelSelectUI.levelNumberCurrent = number;
		UnityEngine.Random.seed = 7;
		Start(level);
		Wait(0.5f);
	}

	protected static Planet P (string name) { return Find<Planet>(p => p.name == name); }

	/// <summary>
	/// The press, two moves and the release go as separate commands, so the game sees the pointer
	/// travel from one planet to the other. Command truncates each point to whole pixels.
	/// </summary>
	protected void Drag (Transform from, Transform to) {
		Vector3 a = OnScreen(from), b = OnScreen(to);
		Command("down", a);
		Command("move", (a + b) * 0.5f);
		Command("move", b);
		Command("up", b);
	}

	/// <summary>
	/// CancelInvoke drops every pending Invoke and InvokeRepeating on the first EnemyAIBasic found;
	/// this throws if the scene has none.
	/// </summary>
	protected void StopAI () { Find<EnemyAIBasic>(a => true).CancelInvoke(); }

	/// <summary>
	/// Polls in 0.1 s game-time steps until done holds or the time runs out, e.g. 20 s allows up to
	/// 200 waits. It then asserts done once more, so done runs on every step, side effects
	/// included.
	/// </summary>
	protected void WaitFor (System.Func<bool> done, float seconds) {
		for(float t = 0; t < seconds && !done(); t += 0.1f) Wait(0.1f);
		Assert.True(done());
	}

	// the player takes Naboo, then Mustafar, whose ships are shot down as they come
	protected void Win () {
		StopAI();
		Planet naboo = P("Naboo"), mustafar = P("Mustafar");
		// Picks which of Mustafar's ship lists is the enemy's, so Win works for either side.
		bool jedi = InputHelper.inputFaction == ShipSprite.Faction.Jedi;
		Drag(P("Tatooine").transform, naboo.transform);
		// More than one ship must be at Naboo, so the next drag has ships to send.
		WaitFor(() => naboo.studPile.faction == InputHelper.inputFaction && naboo.ships.Count > 1, 20);
		Drag(naboo.transform, mustafar.transform);
		// ShootDown always returns true, so this waits on GameUI.finished while the defenders are
		// exploded at every poll.
		WaitFor(() => ShootDown(jedi ? mustafar.shipsDarkSide : mustafar.shipsJedi) && GameUI.finished, 30);
	}

	/// <summary>
	/// Loops over a copy, so exploding can change the list without breaking the loop. Returning
	/// true lets it sit inside an &amp;&amp; condition.
	/// </summary>
	protected static bool ShootDown (System.Collections.Generic.List<Ship3D> ships) {
		foreach(Ship3D ship in ships.ToArray()) ship.Explode();
		return true;
	}
}

public class PlayingTests : LevelTests {
	[Fact]
	public void CutSceneLoadsTheSelectedLevelAfterItsLengthOrOnAClick () {
		LevelSelectUI.selectedLevel = "Jedi01Tut";
		Start("JediCutScene01");
		// At 5.5 s the cut scene is still up; by 7.2 s the selected level has replaced it.
		Wait(5.5f);
		Assert.Equal("JediCutScene01", Application.loadedLevelName);
		Wait(1.7f);
		Assert.Equal("Jedi01Tut", Application.loadedLevelName);

		LevelSelectUI.selectedLevel = "Jedi07";
		Start("JediCutScene01");
		Wait(0.5f);
		// A click half a second in skips the scene, well before its full length.
		Click(500, 400);
		Wait(1.1f);
		Assert.Equal("Jedi07", Application.loadedLevelName);
	}

	[Fact]
	public void DraggingSendsHalfTheShipsToAConnectedPlanetOnly () {
		StartLevel("Jedi01", 1);
		StopAI();
		Planet home = P("Tatooine"), naboo = P("Naboo");
		Assert.Equal(6, home.shipsJedi.Count);

		// Mustafar is not linked to Tatooine, so the beam is the dotted one and no ship leaves.
		Drag(home.transform, P("Mustafar").transform);
		Assert.Equal("beamJediDotted", home.attackBeam.GetComponentInChildren<Renderer>().material.name);
		Wait(2);
		Assert.True(home.shipsJedi.Count >= 6);

		Drag(home.transform, naboo.transform);
		Wait(2);
		// Half of the 6 ships leave; 4 allows for one ship built in the meantime.
		Assert.InRange(home.shipsJedi.Count, 3, 4);
		Wait(6);
		Assert.True(naboo.ships.Count >= 3);
		Assert.All(naboo.ships, s => Assert.Equal(ShipSprite.Faction.Jedi, s.faction));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void ShipsTakeANeutralPlanetAndAnEnemyPlanetLeftWithoutShips () {
		StartLevel("Jedi01", 1);
		StopAI();
		Planet naboo = P("Naboo"), mustafar = P("Mustafar");
		Drag(P("Tatooine").transform, naboo.transform);
		WaitFor(() => naboo.faction == ShipSprite.Faction.Jedi, 10);
		Wait(4);
		Assert.Equal(ShipSprite.Faction.Jedi, naboo.studPile.faction);
		// A full pile in these tests reaches index 7.
		Assert.Equal(7, naboo.studPile.index);
		int ships = naboo.shipsJedi.Count;
		Wait(4);
		Assert.True(naboo.shipsJedi.Count > ships);

		Drag(naboo.transform, mustafar.transform);
		WaitFor(() => ShootDown(mustafar.shipsDarkSide) && mustafar.faction == ShipSprite.Faction.Jedi, 20);
		Wait(1);
		// Just after capture, the pile still belongs to the old side and is partly down. It then
		// turns Jedi near 0 and builds back to 7.
		Assert.Equal(ShipSprite.Faction.DarkSide, mustafar.studPile.faction);
		Assert.InRange(mustafar.studPile.index, 1, 6);
		WaitFor(() => mustafar.studPile.faction == ShipSprite.Faction.Jedi, 3);
		Assert.InRange(mustafar.studPile.index, 0, 1);
		WaitFor(() => mustafar.studPile.index == 7, 10);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void TheAISendsItsShipsToPlanetsItCanReach () {
		StartLevel("Jedi01", 1);
		Planet mustafar = P("Mustafar");
		Ship3D sent = null;
		// Up to 200 polls, 20 s of game time, for an active Dark Side ship heading away from
		// Mustafar.
		for(int i = 0; i < 200 && sent == null; i++) {
			Wait(0.1f);
			sent = Engine.FindAll<Ship3D>().FirstOrDefault(s => s.gameObject.active && s.faction == ShipSprite.Faction.DarkSide && s.targetPlanet != mustafar);
		}
		Assert.NotNull(sent);
		Assert.Contains(sent.targetPlanet, mustafar.planetsAccessable);

		EnemyAIBasic ai = Find<EnemyAIBasic>(a => true);
		// Setting the timer to zero and repeating PerformAction every 0.1 s lets the AI choose
		// often, until it picks WildCard.
		ai.openingTacticsTimer = 0;
		ai.CancelInvoke();
		ai.InvokeRepeating("PerformAction", 0, 0.1f);
		WaitFor(() => ai.lastChose == EnemyAIBasic.Tactic.WildCard, 20);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void PlanetNumbersFollowTheirShips () {
		StartLevel("Jedi01", 1);
		StopAI();
		Planet home = P("Tatooine");
		Assert.Equal("6/10", Play.Shows(home.planetUI));
		Assert.Equal("0/10", Play.Shows(P("Naboo").planetUI));
		Assert.Equal(home.planetUI.symbolSpecialGo.renderer.material.mainTextureOffset, home.planetUI.symbolSpecialLowGo.renderer.material.mainTextureOffset);
		Drag(home.transform, P("Naboo").transform);
		Wait(1.5f);
		Assert.Equal(home.shipsJedi.Count + "/10", Play.Shows(home.planetUI));
		Assert.NotEqual("6/10", Play.Shows(home.planetUI));

		Find<GameUI>(g => true).survivalTimer = 3599;
		Wait(1);
		// 3599 plus the one-second wait makes 3600 s, shown as one hour.
		Assert.NotNull(Element("01:00:00"));
	}

	[Fact]
	public void DrumstickCheatDressesTheAsteroids () {
		Start("CheatScreen");
		Wait(1);
		foreach(int d in new[] { 1, 5, 4, 3 }) ClickElement("cheat-button-0" + d + ".png");
		Assert.NotNull(Element("cheat-screens-cd.png"));
		StartLevel("Jedi01", 1);
		Renderer[] asteroids = GameObject.Find("Asteroids").GetComponentsInChildren<Renderer>();
		Assert.Equal(0, Engine.exceptionCount);
		Assert.Equal(new[] { "DrumStick-01", "DrumStick-02", "DrumStick-03", "DrumStick-04", "DrumStick-05" }, asteroids.Select(r => r.sharedMaterial.name));
	}
}
