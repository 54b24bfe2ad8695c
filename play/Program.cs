// The start: does the host's part that Unity would. It registers the game's scenes and
// Resources, points PlayerPrefs at a file in the working folder, loads a scene (build index 0,
// the preloader, by default) and runs frames of 1/30 s while it reads typed commands:
//   wait SECONDS | click X Y | down X Y | move X Y | up X Y | key NAME | load SCENE | screen
// (X Y are screen pixels from the top left, as `screen` prints them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the game by hand; CombatTests calls Command and Screen directly, so a test and a typed
/// session go through the same steps.
/// </summary>
public static class Play {
	/// <summary>
	/// Every command that moves the game on runs frames of this length, so one "move" costs 1/30 s
	/// of game time and a "click" costs 2/30 s.
	/// </summary>
	public const float step = 1 / 30f;

	public static void Main (string[] args) {
		Start(args.Length > 0 ? args[0] : null, Path.Combine(Environment.CurrentDirectory, "playerprefs.txt"));
		string line;
		// Runs until the input ends, when ReadLine gives null; an empty result from Command prints
		// nothing.
		while((line = Console.ReadLine()) != null) {
			string output = Command(line);
			if(output.Length > 0) Console.Write(output);
		}
	}

	/// <summary>Resets the engine, registers the game and loads a scene (null: build index 0).</summary>
	public static void Start (string scene, string prefsPath) {
		Engine.Reset();
		Engine.prefsPath = prefsPath;
		GameScenes.Register();
		Engine.LoadScene(scene ?? "preloader");
	}

	public static void Wait (float seconds) { Engine.Run(seconds, step); }

	/// <summary>
	/// Press and release fall on separate frames, so the game sees the button go down in one frame
	/// and come up in the next.
	/// </summary>
	public static void Click (float x, float y) {
		Engine.SetMouse(x, y);
		Engine.SetButton(0, true);
		Engine.Frame(step);
		Engine.SetButton(0, false);
		Engine.Frame(step);
	}

	/// <summary>Runs one typed command; returns what it prints.</summary>
	public static string Command (string line) {
		// Splitting on spaces and dropping empty entries makes "click  10   20" the same as "click
		// 10 20"; command names stay case-sensitive.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) return "";
		float x = 0, y = 0;
		// The coordinates are checked here for all four pointer commands, so the cases below can
		// use x and y directly; "click 10" or "click a 20" gives "usage: click X Y", and words
		// after Y are ignored.
		if(Array.IndexOf(new[] { "click", "down", "up", "move" }, w[0]) >= 0 && !(w.Length > 2 && Num(w[1], out x) & Num(w[2], out y)))
			return "usage: " + w[0] + " X Y\n";
		switch(w[0]) {
		case "wait":
			// The seconds of "wait" go into x, which the pointer check above left at 0.
			if(w.Length < 2 || !Num(w[1], out x)) return "usage: wait SECONDS\n";
			Wait(x); break;
		case "click": Click(x, y); break;
		// A "down" with no "up" leaves the button held over later frames, so down, move, move, up
		// makes a drag.
		case "down": Engine.SetMouse(x, y); Engine.SetButton(0, true); Engine.Frame(step); break;
		case "up": Engine.SetMouse(x, y); Engine.SetButton(0, false); Engine.Frame(step); break;
		case "move": Engine.SetMouse(x, y); Engine.Frame(step); break;
		case "key":
			KeyCode key;
			// Key names match KeyCode ignoring case, so "key space" gives KeyCode.Space;
			// Enum.TryParse also takes a number such as "key 32".
			if(w.Length < 2 || !Enum.TryParse(w[1], true, out key)) return "unknown key: " + line + "\n";
			Engine.PressKey(key); Engine.Frame(step); break;
		case "load":
			if(w.Length < 2) return "usage: load SCENE\n";
			// Everything after the first five characters of the trimmed line is the scene name, so
			// a name with spaces stays whole.
			Application.LoadLevel(line.Trim().Substring(5)); Engine.Frame(step); break;
		// No frame runs here, so "screen" reads the state without moving time on.
		case "screen": return Screen();
		default: return "unknown command: " + line + "\n";
		}
		return "";
	}

	/// <summary>
	/// The invariant culture makes "0.5" read the same on any machine; NumberStyles.Float also
	/// takes forms such as "5e-1".
	/// </summary>
	static bool Num (string s, out float n) { return float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out n); }

	/// <summary>What a player would see: the level, the UI elements, the planets.</summary>
	public static string Screen () {
		StringBuilder s = new StringBuilder();
		// The time scale shows only when it is not 1, e.g. a paused game prints "(time scale 0)".
		s.AppendLine("== " + Application.loadedLevelName + (Time.timeScale != 1 ? " (time scale " + Time.timeScale + ")" : ""));
		foreach(UIObject e in UIToolkit.VisibleElements()) {
			// UIButton is tested before UITextInstance; any other element counts as an image.
			string kind = e is UIButton ? "button" : e is UITextInstance ? "text" : "image";
			Rect r = e.rect;
			s.AppendLine(string.Format("{0} {1} at {2:0},{3:0} size {4:0}x{5:0} alpha {6:0.00}", kind, e is UITextInstance ? "\"" + e.name + "\"" : e.name, r.x, r.y, r.width, r.height, e.alpha));
		}
		foreach(GreyFade fade in Engine.FindAll<GreyFade>())
			if(fade.renderer.enabled && fade.renderer.material.color.a > 0) s.AppendLine("overlay " + fade.name + " alpha " + fade.renderer.material.color.a.ToString("0.00"));
		Camera cam = Camera.main;
		foreach(Planet p in Engine.FindAll<Planet>()) {
			// The first call only tests whether the planet is on screen; a null result skips it.
			if(Where("", cam, p.transform) == null) continue;
			s.Append(Where("planet " + p.name + " " + p.faction, cam, p.transform));
			s.AppendFormat(" ships Jedi {0} DarkSide {1} Other {2}", p.shipsJedi.Count, p.shipsDarkSide.Count, p.shipsOther.Count);
			if(p.studPile) s.AppendFormat(" pile {0} {1}", p.studPile.faction, p.studPile.index);
			if(p.planetUI) s.Append(" shows " + Shows(p.planetUI));
			if(p.selectPlanetRenderer && p.selectPlanetRenderer.enabled) s.Append(" selected");
			// A beam counts only while its y scale is above 0, and the line names the material of
			// its first child renderer.
			if(p.attackBeam && p.attackBeam.transform.localScale.y > 0) s.Append(" beam " + p.attackBeam.GetComponentInChildren<Renderer>().material.name);
			s.AppendLine();
		}
		Dictionary<string, int> flying = new Dictionary<string, int>();
		// Equal keys add up into one line per side; ships headed for a Rotation waypoint are left
		// out.
		foreach(Ship3D ship in Engine.FindAll<Ship3D>())
			if(ship.gameObject.active && ship.currentWaypoint && ship.currentWaypoint.type != Waypoint.WaypointType.Rotation) Count(flying, ship.faction + " ships in flight");
		foreach(ShipSprite ship in Engine.FindAll<ShipSprite>())
			if(ship.gameObject.active && ship.currentWaypoint) Count(flying, "2D ships at " + (ship.currentWaypoint.GetPlanet() ? ship.currentWaypoint.GetPlanet().name : "a waypoint"));
		foreach(KeyValuePair<string, int> kv in flying) s.AppendLine(kv.Key + ": " + kv.Value);
		int blasts = 0;
		foreach(Explosion e in Engine.FindAll<Explosion>()) if(e.exploding) blasts++;
		// The line appears only when there is a shot or an explosion, e.g. none and two gives
		// "shots 0, explosions 2".
		if(Shot.objectPoolActive.Count + blasts > 0) s.AppendLine("shots " + Shot.objectPoolActive.Count + ", explosions " + blasts);
		foreach(EnergyBarController e in Engine.FindAll<EnergyBarController>())
			s.AppendLine("energy bars Jedi " + Lit(e.barsJedi) + "/10 DarkSide " + Lit(e.barsDarkSide) + "/10");
		foreach(SpecialWepIndicator w in Engine.FindAll<SpecialWepIndicator>())
			if(w.enabled) s.AppendLine("special charge " + w.chargeBar.transform.localScale.y.ToString("0.00") + (w.readyObj.renderer.enabled ? " ready" : ""));
		GameObject rocks = GameObject.Find("Asteroids");
		if(rocks) {
			List<string> worn = new List<string>();
			foreach(Renderer r in rocks.GetComponentsInChildren<Renderer>()) worn.Add(r.sharedMaterial ? r.sharedMaterial.name : "rock");
			s.AppendLine("asteroids wear " + string.Join(",", worn));
		}
		foreach(PlanetSelect p in Engine.FindAll<PlanetSelect>()) {
			// Each level button looks up its status by levelNumber, and the line lists the names
			// of the enabled ones among the five status objects.
			PlanetStatusUI status = PlanetStatusUI.planetStatusUI[p.levelNumber];
			List<string> shown = new List<string>();
			foreach(GameObject g in new[] { status.play, status.locked, status.bronze, status.silver, status.gold })
				if(g.renderer.enabled) shown.Add(g.name);
			Line(s, Where("level " + p.levelNumber + " " + string.Join(",", shown), cam, p.transform));
		}
		foreach(GameProgressUI g in Engine.FindAll<GameProgressUI>())
			Line(s, Where("side " + g.faction + " progress " + g.progress.ToString("0.00"), cam, g.transform));
		foreach(HighlightBoxUI box in Engine.FindAll<HighlightBoxUI>())
			if(box.renderer.enabled) Line(s, Where("selection box", cam, box.transform));
		List<string> sounds = new List<string>();
		foreach(AudioSource a in Engine.FindAll<AudioSource>())
			if(a.isPlaying && a.name == "One shot audio") sounds.Add(a.clip.name);
		if(sounds.Count > 0) s.AppendLine("sounds " + string.Join(",", sounds));
		s.AppendLine("pointer " + (CursorUI.hovering ? "hover" : "arrow"));
		return s.ToString();
	}

	static int Lit (GameObject[] bars) {
		int lit = 0;
		foreach(GameObject b in bars) if(b.renderer.enabled) lit++;
		return lit;
	}

	static void Count (Dictionary<string, int> counts, string key) {
		int n;
		// A missing key leaves n at 0, so the first count stored is 1.
		counts.TryGetValue(key, out n);
		counts[key] = n + 1;
	}

	static void Line (StringBuilder s, string line) { if(line != null) s.AppendLine(line); }

	// where a thing stands on screen, from the top left; null when it is off screen
	static string Where (string what, Camera cam, Transform t) {
		// Without a camera there is no position, and the label comes back unchanged.
		if(cam == null) return what;
		Vector3 p = cam.WorldToScreenPoint(t.position);
		// A negative z means the point is behind the camera; points right on the edge still count
		// as on screen.
		if(p.z < 0 || p.x < 0 || p.x > UnityEngine.Screen.width || p.y < 0 || p.y > UnityEngine.Screen.height) return null;
		// Unity counts screen y from the bottom; the flip gives top-left pixels, e.g. y 700 on a
		// 768 high screen prints 68.
		return string.Format("{0} at {1:0},{2:0}", what, p.x, UnityEngine.Screen.height - p.y);
	}

	/// <summary>The population a planet's PlanetUI shows, "current/total", read off its digit sprites.</summary>
	public static string Shows (PlanetUI ui) {
		return Number(ui.popCurrentNumLeftGo, ui.popCurrentNumRightGo) + "/" + Number(ui.popTotalNumLeftGo, ui.popTotalNumRightGo);
	}

	// the digits a PlanetUI shows: frames of its 6x3 number sheet (0-4, then 5-9 after a blank; any other frame reads ?)
	static string Number (params GameObject[] digits) {
		string n = "";
		foreach(GameObject d in digits) {
			Vector2 o = d.renderer.material.mainTextureOffset;
			// Row = round((2/3 - y) * 3) and column = round(x * 6), so frame = row * 6 + column; x
			// 0.5, y 1/3 gives row 1, column 3, frame 9, which reads 8.
			int frame = Mathf.RoundToInt((2 / 3f - o.y) * 3) * 6 + Mathf.RoundToInt(o.x * 6);
			n += frame < 5 ? frame.ToString() : frame > 5 && frame < 11 ? (frame - 1).ToString() : frame == 5 ? "" : "?";
		}
		// Leading zeros drop, e.g. "07" gives "7"; "00", or two blanks giving "", both read "0".
		return n.TrimStart('0') == "" ? "0" : n.TrimStart('0');
	}
}
