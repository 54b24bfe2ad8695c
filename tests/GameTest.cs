using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the real scenes through the start's own calls (load, wait, click); the engine is
// global, as Unity's is, so tests run one at a time and each starts it afresh.
public abstract class GameTest : IDisposable {
	/// <summary>
	/// A fresh temp file per test, since xUnit builds a new instance for each; deleted in Dispose.
	/// </summary>
	protected readonly string prefs = Path.GetTempFileName();

	// a fresh process: no save, and the statics the game's flow sets before a scene
	protected GameTest () {
		Engine.echo = false;
		// Reset before the prefs path is set, as Play.Start does.
		Engine.Reset();
		Engine.prefsPath = prefs;
		SaveHelper.faction = ShipSprite.Faction.Jedi;
		SaveHelper.ClearAll();
		InputHelper.inputFaction = ShipSprite.Faction.Jedi;
		UIHelper.useDefault = true;
		MenuUI.currentScreen = MenuUI.Screens.Title;
		AudioHelper.musicMute = AudioHelper.sfxMute = AudioHelper.levelOver = false;
		LevelSelectUI.levelNumberCurrent = 0;
		LevelSelectUI.lastSelectedPlanet = 1;
		LevelSelectUI.loading = LevelTransition.loading = false;
		GameUI.advertWaitLevels = 2;
		CheatHelper.drumsticks = CheatHelper.unlockLevelsCheat = false;
		Playtomic.calls.Clear();
	}

	public void Dispose () { File.Delete(prefs); }

	// a scene left as the game leaves one (GameUI.ResetGame), then the next
	protected void Start (string scene) {
		// Pools and static lists outlive scene loads; without clearing, a scene started by a test
		// would see the previous one's ships.
		Ship3D.Clear();
		Shot.Clear();
		Explosion.Clear();
		ShipSprite.Clear();
		MiniFig.miniFigDict.Clear();
		StudPile.studPiles.Clear();
		Play.Start(scene, prefs);
	}
	protected void Wait (float seconds) { Play.Wait(seconds); }
	protected void Click (float x, float y) { Play.Click(x, y); }

	protected static UIObject Element (string name) {
		// LastOrDefault: with duplicate names the latest in VisibleElements order wins; null when
		// none.
		return UIToolkit.VisibleElements().LastOrDefault(e => e.name == name);
	}

	protected void ClickElement (string name) {
		UIObject e = Element(name);
		Assert.True(e != null, name + " is not on screen");
		Click(e.rect.x + e.rect.width / 2, e.rect.y + e.rect.height / 2);
	}

	protected static Vector3 OnScreen (Transform t) {
		Vector3 p = Camera.main.WorldToScreenPoint(t.position);
		// y flipped to top-left pixels; z is dropped.
		return new Vector3(p.x, UnityEngine.Screen.height - p.y, 0);
	}

	// as a player does: the pointer goes there, then presses and lets go
	protected void ClickAt (Transform t) {
		Vector3 p = OnScreen(t);
		Command("move", p);
		Click(p.x, p.y);
	}

	protected static void Command (string verb, Vector3 p) {
		// Truncated to whole pixels, as typed commands would give.
		Play.Command(verb + " " + (int)p.x + " " + (int)p.y);
	}

	protected static T Find<T> (System.Func<T, bool> which) where T : Component {
		return Engine.FindAll<T>().FirstOrDefault(which);
	}
}
