using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the real scenes through the start's own calls (load, wait, click); the engine is
// global, as Unity's is, so tests run one at a time and each starts it afresh.
public abstract class GameTest : IDisposable {
	protected readonly string prefs = Path.GetTempFileName();

	protected GameTest () {
		Engine.echo = false;
		File.Delete(prefs);
	}

	public void Dispose () { File.Delete(prefs); }

	protected void Start (string scene) { Play.Start(scene, prefs); }
	protected void Wait (float seconds) { Play.Wait(seconds); }
	protected void Click (float x, float y) { Play.Click(x, y); }

	protected static UIObject Element (string name) {
		return UIToolkit.VisibleElements().LastOrDefault(e => e.name == name);
	}

	protected void ClickElement (string name) {
		UIObject e = Element(name);
		Assert.True(e != null, name + " is not on screen");
		Click(e.rect.x + e.rect.width / 2, e.rect.y + e.rect.height / 2);
	}

	protected static Vector3 OnScreen (Transform t) {
		Vector3 p = Camera.main.WorldToScreenPoint(t.position);
		return new Vector3(p.x, UnityEngine.Screen.height - p.y, 0);
	}

	protected void ClickAt (Transform t) {
		Vector3 p = OnScreen(t);
		Click(p.x, p.y);
	}
}
