/*
 * End-of-level tests: each test wins, loses, pauses or plays a tutorial, advert or rating scene,
 * then checks which scene comes next, what the end screen shows and what gets saved. Times run in
 * fixed steps with Wait, and later checks depend on the total time gone, so the waits add up to
 * fixed delays in those scenes. Static fields such as LevelSelectUI.selectedLevel,
 * GameUI.advertWaitLevels and AA2UI.loadLevel carry the choice of the next scene from one scene to
 * the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests : LevelTests {
	[Fact]
	public void WinningZoomsToTheMinifigGivesAMedalAndSavesTheUnlock () {
		StartLevel("Jedi01", 1);
		Win();
		Vector3 minifig = MiniFig.miniFigDict[ShipSprite.Faction.Jedi].transform.position;
		float far = Vector3.Distance(Camera.main.transform.position, minifig);
		Wait(4);
		// The camera must end at least one unit closer to the minifig than where it started.
		Assert.True(Vector3.Distance(Camera.main.transform.position, minifig) < far - 1);
		Assert.True(Camera.main.orthographicSize < 4);
		Assert.True(MiniFig.miniFigDict[ShipSprite.Faction.Jedi].animation.IsPlaying("win"));
		Assert.True(MiniFig.miniFigDict[ShipSprite.Faction.DarkSide].animation.IsPlaying("lose"));
		Assert.False(Find<SpecialWepIndicator>(w => true).chargeBar.renderer.enabled);
		Wait(5);
		Assert.NotNull(Element("complete-tick.png"));
		Assert.NotNull(Element("medal-gold-end.png"));
		Assert.NotNull(Element("00:45"));
		int n;
		// Six visible texts must read as whole numbers.
		Assert.Equal(6, UIToolkit.VisibleElements().OfType<UITextInstance>().Count(t => int.TryParse(t.text, out n)));
		Assert.Equal(3, SaveHelper.GetMedalsUnlocked()[1]);

		ClickElement("op-button-ff-01.png");
		Wait(1.5f);
		Assert.Equal("JediCutScene01", Application.loadedLevelName);
		Assert.Equal("Jedi02Tut", LevelSelectUI.selectedLevel);
		Engine.Reset();
		Assert.Equal(3, PlayerPrefs.GetInt("lj1"));
		Assert.Equal(2, PlayerPrefs.GetInt("uj"));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void LosingShowsTheCrossUnlocksNothingAndReplaysTheLevel () {
		StartLevel("Jedi01", 1);
		StopAI();
		Planet naboo = P("Naboo"), home = P("Tatooine");
		P("Mustafar").Launch(0.5f, naboo, ShipSprite.Faction.DarkSide);
		WaitFor(() => naboo.studPile.faction == ShipSprite.Faction.DarkSide && naboo.shipsDarkSide.Count > 1, 20);
		naboo.Launch(1, home, ShipSprite.Faction.DarkSide);
		WaitFor(() => ShootDown(home.shipsJedi) && GameUI.finished, 30);
		Wait(8);
		Assert.NotNull(Element("complete-cross.png"));
		Assert.Null(Element("op-button-ff-01.png"));
		ClickElement("op-button-replay-01.png");
		Wait(1.5f);
		// A lost level unlocks nothing, so the count stays at 1.
		Assert.Equal(1, SaveHelper.GetLevelsUnlocked());
		Assert.Equal("Jedi01", Application.loadedLevelName);
		Assert.False(GameUI.finished);
	}

	/// <summary>
	/// Wins a level, waits out the end screen, presses Next and gives back the scene that is loaded
	/// 1.5 s later.
	/// </summary>
	string NextAfterWinning (string level, int number) {
		StartLevel(level, number);
		Win();
		Wait(8);
		ClickElement("op-button-ff-01.png");
		Wait(1.5f);
		return Application.loadedLevelName;
	}

	[Fact]
	public void NextGoesToTheNextCutSceneOrAnAdvertWhenItsCountRunsOut () {
		Assert.Equal("JediCutScene01", NextAfterWinning("Jedi03", 3));
		Assert.Equal("Jedi04Tut", LevelSelectUI.selectedLevel);
		// After a cut scene the advert count has come down to 1.
		Assert.Equal(1, GameUI.advertWaitLevels);

		// With the count at 0 the advert plays next; AA2UI.loadLevel keeps the cut scene to go on
		// to, and the count starts again at 4.
		GameUI.advertWaitLevels = 0;
		Assert.Equal("VideoPromo", NextAfterWinning("Jedi06", 6));
		Assert.Equal("JediCutScene01", AA2UI.loadLevel);
		Assert.Equal(4, GameUI.advertWaitLevels);
		Click(500, 400);
		Wait(2);
		Assert.Equal("JediCutScene01", Application.loadedLevelName);
	}

	[Fact]
	public void NextAfterLevelTenAndTwentyThreeLeadToTheTransitionAndTheCredits () {
		Assert.Equal("levelTransition", NextAfterWinning("Jedi10", 10));
		Assert.Equal("Credits", NextAfterWinning("Jedi23", 23));
		Assert.Equal(ShipSprite.Faction.Jedi, InputHelper.inputFaction);
	}

	[Fact]
	public void MenuAfterALevelGoesToTheMap () {
		StartLevel("Jedi02", 2);
		Win();
		Wait(8);
		ClickElement("op-button-menu-01.png");
		Wait(1.5f);
		Assert.Equal("levelSelect", Application.loadedLevelName);
		Assert.Equal(3, SaveHelper.GetLevelsUnlocked());
	}

	[Fact]
	public void PauseGreysAndStopsTheGameWithOptionsToCloseReplayOrLeave () {
		StartLevel("Jedi01", 1);
		ClickElement("pause-01.png");
		Wait(0.5f);
		// While paused, the time scale is 0, and the Wait(1) below leaves Time.time where it was.
		Assert.Equal(0, Time.timeScale);
		Assert.True(GreyFade.gFade.renderer.enabled);
		Assert.True(GreyFade.gFade.renderer.material.color.a > 0);
		Assert.NotNull(Element("options-bg-3.png"));
		ClickElement("op-button-audio-07.png");
		ClickElement("op-button-audio-08.png");
		Assert.True(AudioHelper.musicMute && AudioHelper.sfxMute);
		float t = Time.time;
		Wait(1);
		Assert.Equal(t, Time.time);

		ClickElement("close-01.png");
		Wait(1.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Element("options-bg-3.png"));

		ClickElement("pause-01.png");
		Wait(0.5f);
		ClickElement("op-button-replay-01.png");
		Wait(0.5f);
		Assert.Equal("Jedi01", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		// Replay reloads the level, so less than a second has passed since the load.
		Assert.True(Time.timeSinceLevelLoad < 1);

		ClickElement("pause-01.png");
		Wait(0.5f);
		ClickElement("op-button-menu-01.png");
		Wait(1);
		Assert.Equal("levelSelect", Application.loadedLevelName);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void TutorialPlaysItsCursorAndEndsIntoItsLevel () {
		LevelSelectUI.levelNumberCurrent = 1;
		Start("Jedi01Tut");
		Planet home = P("Tatooine");
		Wait(1.7f);
		Assert.True(home.selectPlanetRenderer.enabled);
		Wait(1.8f);
		Assert.True(home.shipsJedi.Count < 6);
		ClickElement("op-button-ff-01.png");
		Wait(1.2f);
		Assert.Equal("Jedi01", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);

		// This run has no click, so the tutorial moves on to its level by itself within 8.5 s.
		Start("Jedi01Tut");
		Wait(8.5f);
		Assert.Equal("Jedi01", Application.loadedLevelName);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void AdvertZoomsTurnsExplodesShowsTheAddressAndMovesOn () {
		// Set before the scene starts, so the advert moves on to levelSelect.
		AA2UI.loadLevel = "levelSelect";
		Start("AA2");
		AA2UI advert = Find<AA2UI>(a => true);
		Wait(1.5f);
		// These waits add up: 1.5 s, 3.5 s, 12.2 s, 12.5 s, 14.9 s and, at 19 s, the next scene.
		Assert.True(advert.advertCube.transform.position.x < 0);
		Quaternion before = advert.advertCube.transform.rotation;
		Wait(2);
		Assert.NotEqual(before, advert.advertCube.transform.rotation);
		Wait(8.7f);
		Assert.True(advert.expArray2.All(e => e.exploding));
		Wait(0.3f);
		Assert.True(advert.expArray.All(e => e.exploding));
		Assert.False(advert.advertCube);
		Assert.NotNull(Element("lego-website-url-new.png"));
		Wait(2.4f);
		Assert.DoesNotContain(advert.expArray, e => e.exploding);
		Wait(4.1f);
		Assert.Equal("levelSelect", Application.loadedLevelName);

		Start("AA2");
		Wait(0.5f);
		// Two clicks skip the advert, and it leaves in under 1.5 s while the music is still above
		// 0.2.
		Click(500, 400);
		Wait(0.1f);
		Click(500, 400);
		Wait(0.1f);
		Assert.True(AudioHelper.bgMusic.volume > 0.2f);
		Wait(1.3f);
		Assert.Equal("levelSelect", Application.loadedLevelName);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void TheMinifigLooksTowardsThePointerAllRoundItsUpperHalf () {
		Start("Rate");
		Wait(3);
		MinifigCircleUI circle = Find<MinifigCircleUI>(c => true);
		// An orthographic camera placed 10 units to the left and looking right maps world z to
		// screen x and world y to screen y.
		circle.cam = new GameObject("Side Camera").AddComponent<Camera>();
		circle.cam.orthographic = true;
		circle.cam.transform.position = circle.transform.position + Vector3.left * 10;
		circle.cam.transform.rotation = Quaternion.LookRotation(Vector3.right);
		// Points two units out at 20° and 160° in the figure's y-z plane, each with the animation
		// it must play.
		foreach(var look in new[] { (20f, "ul1"), (160f, "ur3") }) {
			float a = look.Item1 * Mathf.Deg2Rad;
			Vector3 p = circle.cam.WorldToScreenPoint(circle.transform.position + new Vector3(0, Mathf.Sin(a), Mathf.Cos(a)) * 2);
			// Flips Unity's bottom-up y to the top-left pixels that Command expects.
			p.y = UnityEngine.Screen.height - p.y;
			Command("down", p);
			Wait(0.1f);
			Assert.True(circle.minifig.animation.IsPlaying(look.Item2), look.Item2);
			Command("up", p);
		}
	}

	[Fact]
	public void RateScreenDrawsStarsOpensTheAddressAndCloses () {
		Start("Rate");
		Wait(2.2f);
		Assert.Equal(5, UIToolkit.VisibleElements().Count(e => e.name == "app-star-00.png"));
		Wait(1);
		ClickElement("app-button-00.png");
		Assert.Contains("OpenURL http://www.game-studio.example", Engine.log);
		ClickElement("close-01.png");
		Wait(1.2f);
		Assert.Equal("levelSelect", Application.loadedLevelName);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
