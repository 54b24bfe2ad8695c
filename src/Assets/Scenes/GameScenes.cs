/*
 * Registers a builder for every scene name the game loads; each builder creates that scene's
 * cameras, UI components and shapes from scratch and fills the fields those components read.
 * Register calls GamePrefabs.Register first, because several builders Place prefabs by path.
 * Levels and tutorials share Layout, which builds the five-planet map, joins the planets through
 * midpoint waypoints by way of Link and Append, and returns the planets. Level then adds input,
 * camera control, the game UI and an enemy AI for the opposite side. Looping over the two faction
 * names lets one builder serve both sides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//The scenes, in build order, each in its plainest working form. One plain layout of planets
//serves every level; from level 21 the player plays the other side.
public static class GameScenes {
	
	static readonly string[] factions = { "Jedi", "DarkSide" };
	
	public static void Register () {
		GamePrefabs.Register();
		Engine.RegisterScene("preloader", Preloader);
		Engine.RegisterScene("menus", Menus);
		Engine.RegisterScene("CheatScreen", Menus);
		// Several names share one builder: levelSelect and ReturnToLevelSelect01 both build the
		// map with LevelSelectUI, and levelTransition builds the same map with LevelTransition.
		Engine.RegisterScene("levelSelect", () => Map(false));
		Engine.RegisterScene("ReturnToLevelSelect01", () => Map(false));
		Engine.RegisterScene("levelTransition", () => Map(true));
		foreach(string f in factions) {
			string faction = f;
			// All six cut-scene names, e.g. "JediCutScene02", share one builder.
			for(int i = 1; i <= 3; i++) Engine.RegisterScene(faction + "CutScene0" + i, CutScene);
			for(int i = 1; i <= 23; i++) {
				// "00" pads to two digits: 5 gives "Jedi05" and 23 gives "DarkSide23".
				string level = faction + i.ToString("00");
				// Copied so each lambda keeps its own level number; the for variable i is shared
				// and would read 24 by the time a scene is built.
				int number = i;
				Engine.RegisterScene(level, () => Level(faction, number));
			}
			for(int i = 1; i <= 5; i++) {
				// level is declared in the loop body, so each tutorial lambda keeps its own name,
				// "Jedi01" to "Jedi05". That name becomes the tutorial's levelName, and the scene
				// is registered as e.g. "Jedi01Tut".
				string level = faction + i.ToString("00");
				Engine.RegisterScene(level + "Tut", () => Tutorial(faction, level));
			}
		}
		Engine.RegisterScene("AA2", Advert);
		Engine.RegisterScene("VideoPromo", Advert);
		Engine.RegisterScene("Credits", () => MainCamera(new Vector3(-10, 0, 0), false));
		Engine.RegisterScene("Rate", Rate);
		Engine.RegisterScene("TestUI", TestUIScene);
	}
	
	/// <summary>
	/// Unlike GamePrefabs.Shape, this takes a world position and a uniform scale, and never a
	/// parent.
	/// </summary>
	static GameObject Shape (string name, Vector3 position, float scale) {
		GameObject go = GamePrefabs.Shape(name, null, position);
		go.transform.localScale = Vector3.one * scale;
		return go;
	}
	
	static GameObject Place (string prefab, Vector3 position) {
		// Instantiates a copy of the prefab registered under that path, then moves it. The fade
		// overlay goes at x -2, between a camera at -10 and the scene at the origin.
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load(prefab)) as GameObject;
		go.transform.position = position;
		return go;
	}
	
	//Cameras look along +x: screen right is -z, screen up is +y
	static Camera MainCamera (Vector3 position, bool orthographic) {
		Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.transform.position = position;
		cam.transform.rotation = Quaternion.LookRotation(Vector3.right);
		cam.orthographic = orthographic;
		return cam;
	}
	
	static void Cameras () {
		// Depth 1, so it draws after cameras left at a lower depth.
		new GameObject("Overlay Camera").AddComponent<Camera>().depth = 1;
		new GameObject("Skybox Camera").AddComponent<Camera>().gameObject.AddComponent<RotateSkyBoxCam>();
	}
	
	static Light Light (GameObject parent) {
		Light light = new GameObject("Light").AddComponent<Light>();
		light.transform.parent = parent.transform;
		return light;
	}
	
	static ShipSprite.Faction Other (ShipSprite.Faction faction) {
		// Maps Jedi to DarkSide and anything else, None included, to Jedi.
		return faction == ShipSprite.Faction.Jedi ? ShipSprite.Faction.DarkSide : ShipSprite.Faction.Jedi;
	}
	
	static void Preloader () {
		MainCamera(new Vector3(-10, 0, 0), false);
		Preloader preloader = new GameObject("Preloader").AddComponent<Preloader>();
		preloader.renderersToFade = new Renderer[] { Shape("loading-logo", Vector3.zero, 1).renderer };
		preloader.progressBar = Shape("progressBar", new Vector3(0, -2, 0), 1);
		preloader.endNub = Shape("endNub", new Vector3(0, -2, -3), 0.3f);
		// The end nub starts hidden. Bar and nub sit 2 below the logo, with the nub 3 to the
		// screen right (-z).
		preloader.endNub.active = false;
		preloader.gFade = Place("BlackOut", new Vector3(-2, 0, 0)).GetComponent<GreyFade>();
	}
	
	//The menus: title, faction select and options; the cheat screen when loaded as "CheatScreen"
	static void Menus () {
		new GameObject("UIToolkit").AddComponent<UIToolkit>();
		new GameObject("UIToolkitBG").AddComponent<UIToolkit>();
		MainCamera(new Vector3(-10, 0, 0), false);
		new GameObject("Overlay Camera").AddComponent<Camera>();
		new GameObject("OptionsScreensUI").AddComponent<OptionsScreensUI>();
		Shape("TitleScreenExplosion", new Vector3(2, 0, 0), 1);
		
		GameObject menu = new GameObject("MenuUI");
		MenuUI menuUI = menu.AddComponent<MenuUI>();
		menuUI.goTitleScreenAlpha = new GameObject[] { Shape("title-planet", new Vector3(3, 0, 0), 4), Shape("title-ships", new Vector3(1, 1, 0), 1) };
		// Alpha 0, so the title planet and ships start invisible.
		foreach(GameObject go in menuUI.goTitleScreenAlpha) go.renderer.material.color = new Color(1, 1, 1, 0);
		menuUI.animTitle = Shape("animTitle", new Vector3(0, 2, 0), 1);
		menuUI.animTitle1 = Shape("animTitle1", new Vector3(0, 2.5f, 0), 1);
		menuUI.animTitle2 = Shape("animTitle2", new Vector3(0, 3, 0), 1);
		// Only animTitle and animTitle1 get the looping "title" clip; animTitle2 gets none.
		foreach(GameObject go in new GameObject[] { menuUI.animTitle, menuUI.animTitle1 }) {
			go.AddComponent<Animation>().AddClip(new AnimationClip { loop = true }, "title");
		}
		menuUI.laser = Shape("laser", new Vector3(1, -1, 0), 1);
		menuUI.specShader = Shader.Find("Specular");
		
		HighlightCharacterUI sides = menu.AddComponent<HighlightCharacterUI>();
		// The Jedi chunk is at z 3 (screen left) and the DarkSide chunk at -3 (screen right).
		sides.selectableChunks = new GameObject[] { Chunk(ShipSprite.Faction.Jedi, 3), Chunk(ShipSprite.Faction.DarkSide, -3) };
	}
	
	static GameObject Chunk (ShipSprite.Faction faction, float z) {
		GameObject chunk = Shape("chunk" + faction, new Vector3(0, 0, z), 4);
		// The BoxCollider is what a click's raycast hits; the GameProgressUI carries the faction
		// read when the chunk is clicked.
		chunk.AddComponent<BoxCollider>();
		chunk.AddComponent<LineCircle>().radiusModifier = 2.5f;
		chunk.AddComponent<GameProgressUI>().faction = faction;
		return chunk;
	}
	
	//The map of the 23 levels, for the level select or the transition between levels
	static void Map (bool transition) {
		new GameObject("OptionsScreensUI").AddComponent<OptionsScreensUI>();
		Camera cam = MainCamera(new Vector3(-12, 0, 0), false);
		Light(cam.gameObject);
		if(transition) {
			LevelTransition t = cam.gameObject.AddComponent<LevelTransition>();
			// -132 is the z of planet 23, that is -(23 - 1) × 6, so the scroll range runs from the
			// first planet to the last.
			t.minHorizScroll = -132;
			t.maxHorizScroll = 0;
		}
		else {
			LevelSelectUI select = cam.gameObject.AddComponent<LevelSelectUI>();
			select.minHorizScroll = -132;
			select.maxHorizScroll = 0;
		}
		for(int i = 1; i <= 23; i++) {
			// Planets alternate up and down and step 6 along -z: planet 1 at (0, 1.5, 0), planet 2
			// at (0, -1.5, -6), planet 23 at (0, 1.5, -132).
			Vector3 pos = new Vector3(0, i % 2 == 0 ? -1.5f : 1.5f, -(i - 1) * 6);
			GameObject planet = Shape("planet" + i.ToString("00"), pos, 2);
			planet.AddComponent<SphereCollider>();
			PlanetSelect select = planet.AddComponent<PlanetSelect>();
			select.levelNumber = i;
			
			PlanetStatusUI status = new GameObject("status" + i.ToString("00")).AddComponent<PlanetStatusUI>();
			// Each status sits 1.5 below its planet and 1.5 toward the camera. Every icon shares
			// the status's origin.
			status.transform.position = pos + new Vector3(-1.5f, -1.5f, 0);
			status.levelNumber = i;
			status.jediBg = GamePrefabs.Shape("jediBg", status.gameObject, Vector3.zero);
			status.darkSideBg = GamePrefabs.Shape("darkSideBg", status.gameObject, Vector3.zero);
			status.play = GamePrefabs.Shape("play", status.gameObject, Vector3.zero);
			status.locked = GamePrefabs.Shape("locked", status.gameObject, Vector3.zero);
			status.gold = GamePrefabs.Shape("gold", status.gameObject, Vector3.zero);
			status.silver = GamePrefabs.Shape("silver", status.gameObject, Vector3.zero);
			status.bronze = GamePrefabs.Shape("bronze", status.gameObject, Vector3.zero);
		}
		new GameObject("ShipLevelSelectBg").AddComponent<ShipLevelSelectBg>();
	}
	
	static void CutScene () {
		MainCamera(new Vector3(-10, 0, 0), false);
		CutSceneUI cut = new GameObject("CutSceneUI").AddComponent<CutSceneUI>();
		cut.fade = Place("BlackOut", new Vector3(-2, 0, 0)).GetComponent<GreyFade>();
		
		GameObject flyIn = Shape("ShipFlyInShot", new Vector3(0, 0, 4), 1);
		ShipFlyInShot shot = flyIn.AddComponent<ShipFlyInShot>();
		// The fly-in clip is 4 long. The shot runs from shipGun at (0, 1, 4) to target at (0, -1,
		// -4), from screen top left to bottom right.
		flyIn.AddComponent<Animation>().AddClip(new AnimationClip { length = 4 }, "flyIn");
		shot.startObj = Shape("shipGun", new Vector3(0, 1, 4), 0.2f);
		shot.endObj = Shape("target", new Vector3(0, -1, -4), 0.2f);
		ThrusterHelper thruster = flyIn.AddComponent<ThrusterHelper>();
		thruster.thrusterMat = new Material[] { flyIn.renderer.material };
		
		ShipsProducedUI produced = new GameObject("ShipsProducedUI").AddComponent<ShipsProducedUI>();
		produced.ship = Shape("producedShip", new Vector3(0, -2, 2), 0.3f);
		produced.tower = Shape("tower", new Vector3(0, -2, 2), 1);
		// towerBg shares the tower's spot but sits 0.1 further from the camera, behind it.
		produced.towerBg = Shape("towerBg", new Vector3(0.1f, -2, 2), 1);
		produced.spawnPos = Shape("spawnPos", new Vector3(0, -1.5f, 2), 0.1f);
	}
	
	//The plain layout of a level: the player's home on the left, the enemy's on the right,
	//three planets between, linked through waypoints
	static List<Planet> Layout (ShipSprite.Faction player, bool minifigs) {
		// An orthographic camera at x -6; every planet built below has x 0.
		Camera cam = MainCamera(new Vector3(-6, 0, 0), true);
		Cameras();
		new GameObject("OptionsScreensUI").AddComponent<OptionsScreensUI>();
		
		GameObject asteroids = new GameObject("Asteroids");
		for(int i = 0; i < 5; i++) {
			// Five asteroids on a diagonal from (1, 3.5, -2) to (1, 1.9, 2), each scaled to 0.3.
			GamePrefabs.Shape("asteroid" + i, asteroids, new Vector3(1, 3.5f - i * 0.4f, -2 + i)).transform.localScale = Vector3.one * 0.3f;
		}
		PlaySpriteAnim glow = Shape("sunGlow", new Vector3(3, 3, 5), 2).AddComponent<PlaySpriteAnim>();
		glow.playAuto = true;
		
		List<Planet> planets = new List<Planet>();
		// Index order matters, because the Link calls and planetsToSwitch below use indices. Index
		// 0 is the player's home at z 4.5 (screen left), 4 is the enemy's home at -4.5, and 1 to 3
		// are neutral. Tutorials pass minifigs false, so there the homes get no character.
		planets.Add(Planet("Tatooine", new Vector3(0, 0, 4.5f), player, minifigs ? (player == ShipSprite.Faction.Jedi ? "AnakinKid" : "DarthMaul") : ""));
		planets.Add(Planet("Naboo", new Vector3(0, 2.2f, 0), ShipSprite.Faction.None, ""));
		planets.Add(Planet("Hoth", new Vector3(0, -2.2f, 0), ShipSprite.Faction.None, ""));
		planets.Add(Planet("Geonosis", new Vector3(0, 0, 1.2f), ShipSprite.Faction.None, ""));
		ShipSprite.Faction enemy = Other(player);
		planets.Add(Planet("Mustafar", new Vector3(0, 0, -4.5f), enemy, minifigs ? (enemy == ShipSprite.Faction.Jedi ? "AnakinKid" : "DarthMaul") : ""));
		// Six links: the home to each neutral planet, Naboo and Hoth to the enemy home, and Naboo
		// to Geonosis. Geonosis has no direct link to the enemy home.
		Link(planets[0], planets[1]);
		Link(planets[0], planets[2]);
		Link(planets[0], planets[3]);
		Link(planets[1], planets[4]);
		Link(planets[2], planets[4]);
		Link(planets[1], planets[3]);
		
		PlanetMatSwitcher switcher = new GameObject("PlanetMatSwitcher").AddComponent<PlanetMatSwitcher>();
		switcher.faction = player;
		// 23 materials per side, named planet-jedi-1 to planet-jedi-23 and so on. Only the three
		// neutral planets' renderers are listed for switching; the homes keep theirs.
		switcher.jediPlanetMats = new Material[23];
		switcher.darksidePlanetMats = new Material[23];
		for(int i = 0; i < 23; i++) {
			switcher.jediPlanetMats[i] = new Material { name = "planet-jedi-" + (i + 1) };
			switcher.darksidePlanetMats[i] = new Material { name = "planet-darkside-" + (i + 1) };
		}
		switcher.planetsToSwitch = new Renderer[] { planets[1].renderer, planets[2].renderer, planets[3].renderer };
		return planets;
	}
	
	static Planet Planet (string name, Vector3 position, ShipSprite.Faction faction, string minifig) {
		GameObject go = Shape(name, position, 1.5f);
		go.layer = LayerMask.NameToLayer("Planets");
		go.AddComponent<SphereCollider>();
		// Link finds this Waypoint through GetComponent to join the planet to its midpoints.
		go.AddComponent<Waypoint>();
		Planet planet = go.AddComponent<Planet>();
		planet.faction = faction;
		planet.characterResourceRef = minifig;
		// Neutral planets start with 3 and owned ones with 6; all are capped at 10.
		planet.startingPopulation = faction == ShipSprite.Faction.None ? 3 : 6;
		planet.populationLimit = 10;
		return planet;
	}
	
	//Planets are linked through a default waypoint halfway between them
	static void Link (Planet a, Planet b) {
		Waypoint mid = new GameObject("waypoint-" + a.name + "-" + b.name).AddComponent<Waypoint>();
		// For example, Tatooine (0, 0, 4.5) and Naboo (0, 2.2, 0) meet at (0, 1.1, 2.25). The
		// midpoint points to both ends, and both ends gain the midpoint, so the graph can be
		// walked either way.
		mid.transform.position = (a.transform.position + b.transform.position) * 0.5f;
		Waypoint wa = a.GetComponent<Waypoint>(), wb = b.GetComponent<Waypoint>();
		mid.connectedWaypoints = new Waypoint[] { wa, wb };
		wa.connectedWaypoints = Append(wa.connectedWaypoints, mid);
		wb.connectedWaypoints = Append(wb.connectedWaypoints, mid);
	}
	
	/// <summary>
	/// Copies into an array one longer on each call. It reads list.Length, so a planet's
	/// connectedWaypoints must already be an array, empty or not. After Layout, Tatooine holds
	/// three entries.
	/// </summary>
	static Waypoint[] Append (Waypoint[] list, Waypoint w) {
		Waypoint[] longer = new Waypoint[list.Length + 1];
		list.CopyTo(longer, 0);
		longer[list.Length] = w;
		return longer;
	}
	
	static void Level (string faction, int number) {
		// Parses the name part, so faction has to match an enum name exactly; Enum.Parse throws on
		// anything else.
		ShipSprite.Faction named = (ShipSprite.Faction)Enum.Parse(typeof(ShipSprite.Faction), faction);
		// Levels 21 to 23 swap sides: "Jedi21" puts the player on DarkSide and gives the AI Jedi.
		ShipSprite.Faction player = number > 20 ? Other(named) : named;
		// Layout runs first so the main camera exists before Camera.main is read.
		Layout(player, true);
		Camera.main.gameObject.AddComponent<InputHelper>().faction = player;
		Camera.main.gameObject.AddComponent<CameraControlHelper>();
		
		GameObject game = new GameObject("GameUI");
		game.AddComponent<GameUI>();
		// The AI always plays the side opposite the player, after any swap from level 21 on.
		game.AddComponent<EnemyAIBasic>().faction = Other(player);
		Light(game);
	}
	
	static void Tutorial (string faction, string level) {
		ShipSprite.Faction player = (ShipSprite.Faction)Enum.Parse(typeof(ShipSprite.Faction), faction);
		GameObject tut = new GameObject("TutorialOne");
		TutorialOne tutorial = tut.AddComponent<TutorialOne>();
		Light(tut);
		List<Planet> planets = Layout(player, false);
		
		tutorial.levelName = level;
		tutorial.resetTime = 10;
		tutorial.cursor = Shape("cursor", new Vector3(-2, -3, 0), 0.3f);
		tutorial.crosshair = Shape("crosshair", new Vector3(-2, -3, 0), 0.3f);
		// Three move targets with their times (0.5, 2.5, 5) and two clicks at 2 and 4, press then
		// release; each pair of arrays is kept equal in length. The first two targets sit over the
		// home and Naboo, 2 toward the camera in x, and the last is the cursor's start.
		tutorial.cursorMovePos = new Vector3[] { new Vector3(-2, 0, 4.5f), new Vector3(-2, 2.2f, 0), new Vector3(-2, -3, 0) };
		tutorial.cursorMoveTime = new float[] { 0.5f, 2.5f, 5 };
		tutorial.cursorClickTime = new float[] { 2, 4 };
		tutorial.cursorClickDown = new bool[] { true, false };
		// The player's and the enemy's figures use the same two names Layout gives the homes in a
		// level.
		tutorial.minifig = Shape(player == ShipSprite.Faction.Jedi ? "AnakinKid" : "DarthMaul", Vector3.zero, 1);
		tutorial.minifigEnemy = Shape(player == ShipSprite.Faction.Jedi ? "DarthMaul" : "AnakinKid", Vector3.zero, 1);
	}
	
	static void Advert () {
		MainCamera(new Vector3(-10, 0, 0), false);
		new GameObject("OptionsScreensUI").AddComponent<OptionsScreensUI>();
		AA2UI advert = new GameObject("AA2UI").AddComponent<AA2UI>();
		advert.fade = Place("BlackOut", new Vector3(-2, 0, 0)).GetComponent<GreyFade>();
		advert.advertCube = Shape("advertCube", new Vector3(10, 0, 0), 2);
		advert.expArray = Explosions(3, 0);
		advert.expArray2 = Explosions(2, 1);
	}
	
	static Explosion[] Explosions (int count, float y) {
		// Explosions are spaced 1 apart in z starting at -1: three at y 0 span z -1 to 1, and two
		// at y 1 sit at -1 and 0. All start with renderers off.
		Explosion[] blasts = new Explosion[count];
		for(int i = 0; i < count; i++) {
			blasts[i] = Shape("explosion", new Vector3(-2, y, i - 1), 1).AddComponent<Explosion>();
			blasts[i].renderer.enabled = false;
		}
		return blasts;
	}
	
	static void Rate () {
		MainCamera(new Vector3(-10, 0, 0), false);
		GameObject rate = new GameObject("RateUI");
		rate.AddComponent<LineCircle>();
		rate.AddComponent<RateUI>();
		// Two fixed markers at the same height, 8 apart in z.
		new GameObject("circlePos01").transform.position = new Vector3(0.5f, 3.3f, -11);
		new GameObject("circlePos02").transform.position = new Vector3(0.5f, 3.3f, -3);
	}
	
	static void TestUIScene () {
		MainCamera(new Vector3(-6, 0, 0), true);
		new GameObject("TestUI").AddComponent<TestUI>();
		string[] names = { "Feluica", "Kamino", "Dagobah", "Endor", "Yavin", "Bespin" };
		Planet[] planets = new Planet[names.Length];
		for(int i = 0; i < names.Length; i++) {
			// A zigzag chain: y alternates between 1.5 and -1.5 while z falls 2 per planet, from 5
			// to -5. Each planet links only to the one before, five links in all.
			planets[i] = Planet(names[i], new Vector3(0, i % 2 == 0 ? 1.5f : -1.5f, 5 - 2 * i), ShipSprite.Faction.None, "");
			if(i > 0) Link(planets[i - 1], planets[i]);
		}
	}
}
