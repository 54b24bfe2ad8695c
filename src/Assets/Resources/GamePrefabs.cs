/*
 * Registers, for every Resources path the scripts load, a builder that makes that object out of
 * empty game objects, renderers and the game's own components. It also registers empty materials,
 * audio clips and a texture for the asset paths. Register builds most path names from the two
 * faction names and numbered series, and each lambda calls one private builder. Most builders
 * start from Shape and hang named children at fixed local offsets, then wire those children into
 * the component fields the scripts read. Shape is public because GameScenes reuses it.
 * GameScenes.Register calls Register first, so every path exists before a scene places it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//The Resources folder: each prefab the scripts load by path, in its plainest working form, built
//on first load; and a blank placeholder for each piece of missing art (materials, sounds, textures).
public static class GamePrefabs {
	
	static readonly string[] factions = { "Jedi", "DarkSide" };
	static readonly string[] circleNames = { "AnakinKid", "AnakinAdult", "GoldLeader", "DarthMaul", "DarthVader", "ObiWan" };
	//the menus, the rate screen and a level's end load these from Circles/; the map loads all from CirclesLevel/
	static readonly string[] menuCircleNames = { "AnakinKid", "AnakinAdult", "DarthMaul" };
	
	/// <summary>
	/// Fills the whole path table in one pass; the asset paths come first, then each prefab path
	/// with the builder that makes it.
	/// </summary>
	public static void Register () {
		foreach(string path in MaterialPaths()) Engine.RegisterResource(path, () => new Material());
		foreach(string path in SoundPaths()) Engine.RegisterResource(path, () => new AudioClip());
		Engine.RegisterResource("spacer", () => new Texture2D());
		
		// BlackOut and GreyOut differ only in the fade's target (1 against 0.7) and the
		// addToStatic flag.
		Engine.RegisterResource("BlackOut", () => Fade("BlackOut", 1, false));
		Engine.RegisterResource("GreyOut", () => Fade("GreyOut", 0.7f, true));
		Engine.RegisterResource("SelectionBox", SelectionBox);
		// Ends with .gameObject so the lambda yields the object, like the other builders, rather
		// than the added component.
		Engine.RegisterResource("SelectionBoxNew", () => Shape("SelectionBoxNew", null, Vector3.zero).AddComponent<HighlightBoxUI>().gameObject);
		Engine.RegisterResource("ArrowHighlight", ArrowHighlight);
		Engine.RegisterResource("BottomUI", () => BottomUI("BottomUI"));
		Engine.RegisterResource("BottomUIIPhone", () => BottomUI("BottomUIIPhone"));
		Engine.RegisterResource("circleHighlight", () => Shape("circleHighlight", null, Vector3.zero));
		Engine.RegisterResource("PlanetPosHelper", PlanetPosHelper);
		Engine.RegisterResource("rotation", Rotation);
		Engine.RegisterResource("Studs/studPile", StudPile);
		Engine.RegisterResource("Studs/stud-shot", () => Shape("stud-shot", null, Vector3.zero));
		Engine.RegisterResource("Ship3D", Ship3D);
		Engine.RegisterResource("Ship", () => Shape("Ship", null, Vector3.zero).AddComponent<ShipSprite>().gameObject);
		Engine.RegisterResource("Shot", () => Shape("Shot", null, Vector3.zero).AddComponent<Shot>().gameObject);
		Engine.RegisterResource("Explosion", () => Shape("Explosion", null, Vector3.zero).AddComponent<Explosion>().gameObject);
		Engine.RegisterResource("PlanetUI", PlanetUI);
		Engine.RegisterResource("CharacterPrefabs/Jedi/AnakinKid", () => MiniFig("AnakinKid", ShipSprite.Faction.Jedi));
		Engine.RegisterResource("CharacterPrefabs/DarkSide/DarthMaul", () => MiniFig("DarthMaul", ShipSprite.Faction.DarkSide));
		foreach(string name in circleNames) {
			string circle = name + "Circle";
			// Every name gets a circle under CirclesLevel/, and only the three menu names get a
			// second one under Circles/. For example, "DarthMaul" gives "DarthMaulCircle" in both
			// folders, while "GoldLeader" gives "GoldLeaderCircle" under CirclesLevel/ alone: nine
			// registrations in all.
			if(Array.IndexOf(menuCircleNames, name) >= 0)
				Engine.RegisterResource("CharacterPrefabs/Circles/" + circle, () => MinifigCircle(circle));
			Engine.RegisterResource("CharacterPrefabs/CirclesLevel/" + circle, () => MinifigCircle(circle));
		}
		Engine.RegisterResource("EndLevelUI/Underlay Camera", () => new GameObject("Underlay Camera").AddComponent<Camera>().gameObject);
		Engine.RegisterResource("MapRings/planetBg", () => Shape("planetBg", null, Vector3.zero));
		Engine.RegisterResource("Specials/Wompa", () => Shape("Wompa", null, Vector3.zero));
		foreach(string f in factions) {
			// A fresh local per faction, so the lambdas below capture "Jedi" or "DarkSide" rather
			// than one shared loop variable. This gives paths such as "beamDarkSide" and
			// "EndLevelUI/FinishedUI-Jedi-iPad".
			string faction = f;
			Engine.RegisterResource("beam" + faction, () => Beam("beam" + faction));
			Engine.RegisterResource("EndLevelUI/FinishedUI-" + faction + "-iPad", () => Shape("FinishedUI-" + faction + "-iPad", null, Vector3.zero));
			Engine.RegisterResource("ShipLevelSelect" + faction, () => Shape("ShipLevelSelect" + faction, null, Vector3.zero));
		}
		for(int i = 1; i <= 3; i++) {
			// Declared inside the loop body so each lambda keeps its own name. The for variable i
			// is shared by all iterations and would read 4 by the time any lambda ran. Yields
			// medal-01 to medal-03.
			string medal = "medal-0" + i;
			Engine.RegisterResource("Medals/" + medal, () => Shape(medal, null, Vector3.zero));
		}
	}
	
	/// <summary>
	/// Yields 32 paths: selection-arrow-None, then 13 per faction (an arrow, a ring, three beams
	/// and eight map-ring states), then five DrumStick materials.
	/// </summary>
	static IEnumerable<string> MaterialPaths () {
		yield return "Capture/selection-arrow-None";
		foreach(string f in factions) {
			yield return "Capture/selection-arrow-" + f;
			yield return "Capture/SelectRing" + f;
			yield return "Beams/beam" + f;
			yield return "Beams/beam" + f + "Dotted";
			yield return "Beams/beam" + f + "DottedHoriz";
			// The empty prefix gives the plain states, e.g. "MapRings/Jedi/captured", and "bonus"
			// gives "MapRings/Jedi/bonuscaptured": two prefixes times four states, eight per
			// faction.
			foreach(string bonus in new string[] { "", "bonus" })
				foreach(string state in new string[] { "selected", "captured", "unlocked", "locked" })
					yield return "MapRings/" + f + "/" + bonus + state;
		}
		for(int i = 1; i <= 5; i++) yield return "Asteroids/DrumStickMats/DrumStick-0" + i;
	}
	
	/// <summary>
	/// Yields 34 paths: eight from the 1-to-4 series, twelve from the 1-to-3 series, five blasters,
	/// three single effects and six music tracks. The 1-to-4 series have no zero pad
	/// ("ButtonDown1"), while most 1-to-3 series use "01".
	/// </summary>
	static IEnumerable<string> SoundPaths () {
		for(int i = 1; i <= 4; i++) {
			yield return "Audio/SoundEffectsUI/ButtonDown" + i;
			yield return "Audio/SoundEffectsUI/Invalid" + i;
		}
		for(int i = 1; i <= 3; i++) {
			yield return "Audio/SoundEffectsUI/BuildLego0" + i;
			yield return "Audio/SoundEffectsUI/LooseBricks0" + i;
			yield return "Audio/SoundEffectsUI/TowerDoorOpen0" + i;
			yield return "Audio/SoundEffects/Explosion" + i;
		}
		for(int i = 1; i <= 5; i++) yield return "Audio/SoundEffects/WeaponBlaster" + i;
		yield return "Audio/SoundEffectsUI/No_planet_attack";
		yield return "Audio/SoundEffectsUI/SpecialWeaponMine";
		yield return "Audio/SoundEffectsUI/in-game_pressPlanet";
		foreach(string music in new string[] { "The Imperial March Loop", "MusicWin", "MusicLose", "MusicIntro", "MusicMenu", "MusicGameWin" })
			yield return "Audio/Music/" + music;
	}
	
	//An object with a renderer, placed locally under its parent
	public static GameObject Shape (string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		go.AddComponent<Renderer>();
		// localPosition is set after parenting, so it is measured from the parent; with no parent
		// it is the world position.
		if(parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}
	
	static GameObject Fade (string name, float lerpTo, bool addToStatic) {
		GameObject go = Shape(name, null, Vector3.zero);
		// Stretched to 20 by 30 across the y–z plane that the scene cameras look onto, and given
		// alpha 0 so it starts unseen.
		go.transform.localScale = new Vector3(1, 20, 30);
		go.renderer.material.color = new Color(0, 0, 0, 0);
		GreyFade fade = go.AddComponent<GreyFade>();
		fade.lerpTo = lerpTo;
		fade.addToStatic = addToStatic;
		return go;
	}
	
	static GameObject SelectionBox () {
		GameObject go = new GameObject("SelectionBox");
		// Zero scale, so its trigger box has no extent until something scales it.
		go.transform.localScale = Vector3.zero;
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<InputCollider>();
		return go;
	}
	
	static GameObject ArrowHighlight () {
		GameObject go = new GameObject("ArrowHighlight");
		ArrowHighlight arrows = go.AddComponent<ArrowHighlight>();
		// midPoint carries only a collider and no renderer. The four arrows sit at the corners of
		// a 2-by-2 square round the centre: tlArrow at y 1, z 1 is screen top left, since screen
		// up is +y and screen right is -z.
		arrows.midPoint = new GameObject("midPoint");
		arrows.midPoint.transform.parent = go.transform;
		arrows.midPoint.AddComponent<BoxCollider>();
		arrows.tlArrow = Shape("tlArrow", go, new Vector3(0, 1, 1));
		arrows.trArrow = Shape("trArrow", go, new Vector3(0, 1, -1));
		arrows.blArrow = Shape("blArrow", go, new Vector3(0, -1, 1));
		arrows.brArrow = Shape("brArrow", go, new Vector3(0, -1, -1));
		return go;
	}
	
	static GameObject BottomUI (string name) {
		GameObject go = new GameObject(name);
		// leftPlayer and rightPlayer sit 5.6 either side in z; with screen right at -z, +5.6 is
		// the left side.
		go.transform.position = new Vector3(-1, -4.3f, 0);
		GameObject left = new GameObject("leftPlayer");
		left.transform.parent = go.transform;
		left.transform.localPosition = new Vector3(0, 0, 5.6f);
		GameObject right = new GameObject("rightPlayer");
		right.transform.parent = go.transform;
		right.transform.localPosition = new Vector3(0, 0, -5.6f);
		
		SpecialWepIndicator special = Shape("Special", go, new Vector3(0, 0, 1.5f)).AddComponent<SpecialWepIndicator>();
		special.chargeBar = Shape("chargeBar", special.gameObject, Vector3.zero);
		special.readyObj = Shape("ready", special.gameObject, new Vector3(0, 0.4f, 0));
		Shape("ReadyArrow", go, new Vector3(0, 0.4f, 1.5f));
		
		EnergyBarController energy = new GameObject("EnergyBars").AddComponent<EnergyBarController>();
		energy.transform.parent = go.transform;
		energy.transform.localPosition = Vector3.zero;
		// Ten bars a side, 0.25 apart, running inward from each end: Jedi from z 4 down to 1.75,
		// DarkSide from -4 up to -1.75. This needs barsJedi and barsDarkSide to already hold at
		// least ten slots.
		for(int i = 0; i < 10; i++) {
			energy.barsJedi[i] = Shape("barJedi" + i, energy.gameObject, new Vector3(0, 0, 4 - 0.25f * i));
			energy.barsDarkSide[i] = Shape("barDarkSide" + i, energy.gameObject, new Vector3(0, 0, -4 + 0.25f * i));
		}
		return go;
	}
	
	static GameObject PlanetPosHelper () {
		GameObject go = new GameObject("PlanetPosHelper");
		// Three markers 0.6 from the centre: above, to the screen left (+z) and to the screen
		// right (-z).
		Shape("Top", go, new Vector3(0, 0.6f, 0));
		Shape("Left", go, new Vector3(0, 0, 0.6f));
		Shape("Right", go, new Vector3(0, 0, -0.6f));
		return go;
	}
	
	//The orbit ring: twelve waypoints round a planet, each leading to the next
	static GameObject Rotation () {
		GameObject go = new GameObject("rotation");
		// Angles step by pi/6, that is 30 degrees. Waypoint 3 lands at (0, 0.9, 0), the top of a
		// 0.9-radius ring in the y–z plane.
		Waypoint[] ring = new Waypoint[12];
		for(int i = 0; i < 12; i++) {
			float angle = i * Mathf.PI / 6;
			GameObject w = new GameObject(i.ToString());
			w.transform.parent = go.transform;
			w.transform.localPosition = new Vector3(0, Mathf.Sin(angle), Mathf.Cos(angle)) * 0.9f;
			ring[i] = w.AddComponent<Waypoint>();
			ring[i].type = Waypoint.WaypointType.Rotation;
		}
		// Linked in a second pass because ring[i + 1] does not exist yet during the first. The
		// modulo makes waypoint 11 lead back to 0, closing the loop.
		for(int i = 0; i < 12; i++) {
			ring[i].nextWaypoint = ring[(i + 1) % 12];
		}
		return go;
	}
	
	static GameObject StudPile () {
		GameObject go = new GameObject("studPile");
		StudPile pile = go.AddComponent<StudPile>();
		// global:: is needed because the method StudPile in this class hides the type name. Blocks
		// stack 0.06 apart, so block 10 sits at y 0.6.
		pile.blocks = new GameObject[global::StudPile.fullIndex];
		for(int i = 0; i < pile.blocks.Length; i++) {
			pile.blocks[i] = Shape("block" + i, go, new Vector3(0, 0.06f * i, 0));
		}
		return go;
	}
	
	//A ship with a body for each ShipType; each has its guns and a thruster
	static GameObject Ship3D () {
		GameObject go = new GameObject("Ship3D");
		// The scale sits on the root, so every body and its gun and thruster offsets shrink with
		// it.
		go.transform.localScale = Vector3.one * 0.12f;
		Ship3D ship = go.AddComponent<Ship3D>();
		// One body per ShipType name, so shipRenderers[i] holds the body named after the i-th name
		// Enum.GetNames returns. Each body gets two guns 0.5 either side of centre and one unit
		// forward, and a thruster one unit behind.
		string[] types = Enum.GetNames(typeof(ShipSprite.ShipType));
		ship.shipRenderers = new GameObject[types.Length];
		for(int i = 0; i < types.Length; i++) {
			GameObject body = Shape(types[i], go, Vector3.zero);
			GunPositions guns = body.AddComponent<GunPositions>();
			guns.guns = new GameObject[] { new GameObject("gunLeft"), new GameObject("gunRight") };
			guns.guns[0].transform.parent = body.transform;
			guns.guns[0].transform.localPosition = new Vector3(0.5f, 0, 1);
			guns.guns[1].transform.parent = body.transform;
			guns.guns[1].transform.localPosition = new Vector3(-0.5f, 0, 1);
			Shape("thrust", body, new Vector3(0, 0, -1)).AddComponent<ThrusterAnim>();
			ship.shipRenderers[i] = body;
		}
		return go;
	}
	
	static GameObject PlanetUI () {
		GameObject go = new GameObject("PlanetUI");
		PlanetUI ui = go.AddComponent<PlanetUI>();
		// numBg sits at the centre, and the four digit slots run from z 0.3 to -0.3 in 0.2 steps.
		// All slots are pulled 0.1 toward the camera in x, and the two special symbols sit 0.3
		// above and below.
		ui.numBgGo = Shape("numBg", go, Vector3.zero);
		ui.popCurrentNumLeftGo = Shape("popCurrentNumLeft", go, new Vector3(-0.1f, 0, 0.3f));
		ui.popCurrentNumRightGo = Shape("popCurrentNumRight", go, new Vector3(-0.1f, 0, 0.1f));
		ui.popTotalNumLeftGo = Shape("popTotalNumLeft", go, new Vector3(-0.1f, 0, -0.1f));
		ui.popTotalNumRightGo = Shape("popTotalNumRight", go, new Vector3(-0.1f, 0, -0.3f));
		ui.symbolSpecialGo = Shape("symbolSpecial", go, new Vector3(-0.1f, 0.3f, 0));
		ui.symbolSpecialLowGo = Shape("symbolSpecialLow", go, new Vector3(-0.1f, -0.3f, 0));
		return go;
	}
	
	static GameObject Beam (string name) {
		GameObject go = new GameObject(name);
		Shape("beam", go, new Vector3(0, 0.5f, 0));
		return go;
	}
	
	static Animation Animated (GameObject go, params string[] clips) {
		Animation anim = go.AddComponent<Animation>();
		foreach(string clip in clips) {
			AnimationClip c = new AnimationClip();
			// Every clip except "attack" loops; for example, MiniFig gets looping idle, win and
			// lose clips and a one-shot attack.
			c.loop = clip != "attack";
			anim.AddClip(c, clip);
		}
		return anim;
	}
	
	static GameObject MiniFig (string name, ShipSprite.Faction faction) {
		GameObject go = Shape(name, null, Vector3.zero);
		Animated(go, "idle", "attack", "win", "lose");
		go.AddComponent<MiniFig>().faction = faction;
		return go;
	}
	
	static GameObject MinifigCircle (string name) {
		GameObject go = Shape(name, null, Vector3.zero);
		MinifigCircleUI circle = go.AddComponent<MinifigCircleUI>();
		// The minifig child sits 0.1 toward the camera and carries idle plus direction clips: l,
		// r, u, d, and three each for the four diagonals.
		circle.minifig = Shape("minifig", go, new Vector3(-0.1f, 0, 0));
		Animated(circle.minifig, "idle", "l", "r", "u", "d", "ul1", "ul2", "ul3", "ur1", "ur2", "ur3", "dl1", "dl2", "dl3", "dr1", "dr2", "dr3");
		return go;
	}
}
