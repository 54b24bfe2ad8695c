/*
 * Runs one battle level from scene load to the next scene. Awake resets the statics and object
 * pools left over from the previous level. Start builds the fade-in, the on-screen timer and the
 * pause/mute buttons. Each frame, Update refreshes the faction energy bars, tracks the medal tier
 * from elapsed time and runs the win check that winMode selects. Once a result is decided,
 * finished is set, the camera zooms to the player's minifig and, after a delay, GameOverScreen
 * shows the results; its buttons set a flag that GameOverDestroy reads after the fade to choose
 * the next scene. Pausing opens an options overlay, and all three options screens share
 * optionsGroup and string-named Invoke callbacks, which Pause and Resume cancel or trigger.
 */
using UnityEngine;
using System.Collections.Generic;
using Easing;

public class GameUI : MonoBehaviour {	

    UITextInstance shipsTextCurrent;
	/// <summary>
	/// Whole seconds of play at or under which the level earns gold (medalLevel 3); also shown as
	/// the gold target on the results screen.
	/// </summary>
	public float goldTime = 45;
	/// <summary>
	/// Upper bound in whole seconds for silver; above it the medal drops to bronze. With the
	/// defaults, 46 to 60 seconds is silver.
	/// </summary>
	public float silverTime = 60;
	/// <summary>
	/// Set in Awake to the live instance so the static ResetGame can call Resume on it.
	/// </summary>
	public static GameUI gameUI;
	/// <summary>
	/// Copied into Ship3D.OBJECT_AMOUNT in Start.
	/// </summary>
	public int maxLevelShips = 50;
	/// <summary>
	/// Track passed to AudioHelper.PlayMusic in Start; StartZoomIn switches to track 1 or 2 when
	/// the match ends.
	/// </summary>
	public int musicTrackNumber;
	/// <summary>
	/// Seconds since Start, summed from scaled frame time, so it stands still while Time.timeScale
	/// is 0.
	/// </summary>
	private float timer = 0;
	public SpecialAttackHelper.AttackType specialType;

    /// <summary>
    /// Handed to the Planet statics in Awake, one ship type per faction.
    /// </summary>
    public ShipSprite.ShipType jediShip = ShipSprite.ShipType.XWing;
    public ShipSprite.ShipType darkSideShip = ShipSprite.ShipType.TieFighter;
    public ShipSprite.ShipType otherShip = ShipSprite.ShipType.BountyHunterAssultGun;


	public static Planet jediHomePlanet;
	public static Planet darkSideHomePlanet;
	public static Planet otherHomePlanet;


	public enum WinMode {
		Domination,
		CaptureEveryPlanet,
		Survival,
		PerformMove,
		PerformHighlight,
		PerformSpecialMove
	}
	
	/// <summary>
	/// Selects which CheckWin method Update runs each frame until finished is set.
	/// </summary>
	public WinMode winMode = WinMode.Domination;
	/// <summary>
	/// In Survival mode, the seconds left, counted down once a second. In every other mode
	/// SetUpTimer sets it to 0 and counts it up, and the results screen shows it as the time taken.
	/// </summary>
	public float survivalTimer = 90;
	
	/// <summary>
	/// Static, so it outlives a scene reload; Awake sets it back to false. Once true, Update stops
	/// medal tracking and win checks, the timer ticks return early and the pause button does
	/// nothing.
	/// </summary>
	public static bool finished = false;
	/// <summary>
	/// Set by GameOverWin or GameOverLose just before GameOverScreen reads it, and read again by
	/// GameOverDestroy to unlock the next level.
	/// </summary>
	public static bool won = false;

	/// <summary>
	/// Every results-screen sprite: faded in by GameOverScreen, faded out by GameOverFade and
	/// destroyed by GameOverDestroy.
	/// </summary>
	public List<UIObject> gameOverGroup = new List<UIObject>();

	GameObject miniFigCircle;
	GameObject greyOut;
	bool pause = false;
	
	/// <summary>
	/// Holds the opening BlackOut from Start and is replaced by a fresh BlackOut in GameOverFade.
	/// </summary>
	GameObject fadeIn;

	UIButton playButton;
	UIButton pauseButton;
	UIButton muteButton01;
	UIButton muteButton02;
	/// <summary>
	/// 3 is gold, 2 silver, 1 bronze. It is cast to PlanetSelect.Medals when saved and picks the
	/// medal image on the results screen.
	/// </summary>
	int medalLevel = 3;
	/// <summary>
	/// Written by the CheckWin methods and read by StartZoomIn to choose the music and the win or
	/// lose animations.
	/// </summary>
	ShipSprite.Faction winningFaction;

	public UIImage[] nubsJedi = new UIImage[10];
	public UIImage[] nubsDarkSide = new UIImage[10];

	UITextInstance survivalTimerUI;
	int hours = 0;
	/// <summary>
	/// A results-screen button sets one of these three flags. GameOverDestroy checks them in the
	/// order selectLevel, nextLevel, resetGame.
	/// </summary>
	bool resetGame;
	bool nextLevel;
	bool selectLevel;

	bool prevSfxState = false;

	/// <summary>
	/// Results-screen numbers added by GameOverTextAdd; hidden and faded by GameOverFade.
	/// </summary>
	List<UITextInstance> gameObjectTextGroup = new List<UITextInstance>();

	/// <summary>
	/// Elements of whichever options screen is open. Every screen adds to this one list and its
	/// Destroy method clears it, so only one screen's sprites should exist at a time.
	/// </summary>
	public List<UISprite> optionsGroup = new List<UISprite>();

	/// <summary>
	/// Tells Resume which options screen to fade when closing: 1, 2 or 3.
	/// </summary>
	int optionScreenNum = 1;
	/// <summary>
	/// Screen that the No button on screen two returns to: 1 reopens screen one, and any other
	/// value reopens screen two.
	/// </summary>
	int prevOption = 1;
	/// <summary>
	/// Set by GameOverFade, so that a GameOverTextAdd still pending from its 0.6 s Invoke adds
	/// nothing once the player has left the results screen.
	/// </summary>
	bool fading = false;
	/// <summary>
	/// True while an options screen is open. It lets Resume fade that screen out and lets the mute
	/// buttons sync the screen-one audio backgrounds.
	/// </summary>
	bool inOptions = false;

	/// <summary>
	/// Screen-one audio backgrounds: the 01 image shows while that channel is muted and the 02
	/// image while it plays.
	/// </summary>
	UIImage musicBg1;
	UIImage musicBg2;
	UIImage sfxBg1;
	UIImage sfxBg2;

	/// <summary>
	/// Set by the Yes button on screen two; OptionsTwoDestroy then leaves for the
	/// ReturnToLevelSelect01 scene.
	/// </summary>
	bool returnToPrev;

	/// <summary>
	/// Clears and rebuilds the statics that survive a scene reload, so the new level starts with
	/// empty lists and fresh pools.
	/// </summary>
	void Awake() {

		MiniFig.miniFigDict.Clear();

		Debug.Log("AWAKE");

		TrackingHelper.LogLevelStart();
		CheatHelper.PerformCheats();
		SaveHelper.SetLevelLastPlayed(LevelSelectUI.levelNumberCurrent);

		// On levels above 20 the player controls the opposite faction. GameOverDestroy and the
		// options replay and menu buttons flip it back before leaving, so the stored choice is
		// restored and the next Awake flips it again.
		if(LevelSelectUI.levelNumberCurrent > 20) {
			if(InputHelper.inputFaction == ShipSprite.Faction.Jedi) {
				InputHelper.inputFaction = ShipSprite.Faction.DarkSide;
			} else {
				InputHelper.inputFaction = ShipSprite.Faction.Jedi;
			}
		}

		// finished is static and may still be true from the previous match.
		finished = false;
		UIHelper.SetCurrentPlatform();
		// iPhone gets its own bottom bar prefab.
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			Instantiate(Resources.Load("BottomUIIPhone"));
		} else {
			Instantiate(Resources.Load("BottomUI"));
		}
		gameUI = this;
		// A new list is assigned rather than the old one cleared, so no planets registered in the
		// previous scene remain.
		Planet.planetList = new List<Planet>();

		Planet.jediShipType = jediShip;
		Planet.darkSideShipType = darkSideShip;
		Planet.otherShipType = otherShip;
		

		// Each pool is emptied before it is rebuilt, so entries from the previous scene are
		// dropped before the new pool is created.
		Ship3D.Clear();
		Explosion.Clear();
		Shot.Clear();
		Ship3D.CreatePool();
		Explosion.CreatePool();
		Shot.CreatePool();

		ThrusterAnim.SetupMat();



		UIHelper.SetCurrentPlatform();
		if(UIHelper.platform == UIHelper.PlatformScales.Web) {
			GetComponentInChildren<Light>().intensity = 0.65f;
		} else {
			GetComponentInChildren<Light>().intensity = 0.65f;
		}

	}

	/// <summary>
	/// Number of level loads left before the next promo scene. It is static, so it carries across
	/// scene loads. GameOverDestroy decrements it, and at 0 or below resets it to 4 and routes
	/// through a promo scene.
	/// </summary>
	public static int advertWaitLevels = 2;

	// Use this for initialization
	void Start () {	

        Instantiate(Resources.Load("SelectionBoxNew") as GameObject);

		// Opening black cover; FadeInStart fades it away after 0.3 s.
		fadeIn = Instantiate(Resources.Load("BlackOut")) as GameObject;
		fadeIn.transform.position = new Vector3(-2,0,0);

		//Hack for fade-in not working (bloom effect stops fade-in from rendering for first two frames)
		Invoke("FadeInStart", 0.3f);


		// Created hidden. Pause and Resume fade the grey in and out through GreyFade's static
		// calls.
		greyOut = Resources.Load("GreyOut") as GameObject;
		greyOut = Instantiate(greyOut) as GameObject;
		greyOut.GetComponent<GreyFade>().HideObj();

		timer = 0;
		Ship3D.OBJECT_AMOUNT = maxLevelShips;
		QualitySettings.antiAliasing = 2;
		
		AudioHelper.SetUp();
		AudioHelper.PlayMusic(musicTrackNumber);
		
		// Top-right amount 2 with the in-game style; the static DrawBorders overloads forward to
		// this same method.
		OptionsScreensUI.optionsScreensUI.DrawBorders(2, true);

		DrawNubs();
		DrawButtonsInGame();
		
		// Survival counts survivalTimer down from its inspector value; all other modes count up
		// from 0.
		if(winMode == WinMode.Survival) {
			SetUpSurvival();
		} else {
			SetUpTimer();
		}
	}
	
	
	void FadeInStart() {
		fadeIn.GetComponent<GreyFade>().StartFadeOutObj();
	}

	/// <summary>
	/// Shows the win screen at once and starts the zoom, without the delays the CheckWin methods
	/// use.
	/// </summary>
	void WinTest() {
		GameOverWin();
		StartZoomIn();
	}
	
	// Update is called once per frame
	void Update () {	

		ThrusterAnim.UpdateMatAlpha();
		UpdateNubs();

		// floor(timer) is compared with the thresholds. With goldTime 45 and silverTime 60: 45.9 s
		// floors to 45 and stays gold, 46.2 s gives silver, 60.9 s floors to 60 and is still
		// silver, and 61 s drops to bronze. The tier freezes when finished is set, and that frozen
		// value is what GameOverScreen saves.
		timer += Time.deltaTime;
		if(finished == false) {
			if(Mathf.FloorToInt(timer) <= goldTime) {
				medalLevel = 3;
			} else if(Mathf.FloorToInt(timer) <= silverTime) {
				medalLevel = 2;
			} else {
				medalLevel = 1;
			}
		}
		
		// Everything below is the win check, which is skipped once a result is decided.
		if(finished) {
			return;
		}
		
		switch (winMode)
		{
		case WinMode.Domination:
			CheckWinDomination();
			break;
		case WinMode.CaptureEveryPlanet:
			CheckWinCaptureEveryPlanet();
			break;
		case WinMode.PerformMove:
			CheckWinPerformMove();
			break;
		case WinMode.PerformSpecialMove:
			CheckWinPerformSpecial();
			break;
            case WinMode.PerformHighlight:
                CheckWinHighlight();
                break;
		// Survival can end in two ways: a single-faction domination, or the countdown reaching
		// zero, which always counts as a player win.
		case WinMode.Survival:
			CheckWinDomination();
			CheckWinSurvival();
			break;
		default:
			break;
		}
	}

    public static void DrawBorders()
    {
        DrawBorders(0, false);
    }

    public static void DrawBordersMenu()
    {
        DrawBorders(0, true);
    }

    public static void DrawBordersLevelSelect()
    {
        DrawBorders(0, true);
    }

    public static void DrawBorders(int topRightAmount, bool inGame)
    {
		OptionsScreensUI.optionsScreensUI.DrawBorders(topRightAmount, inGame);
    }
	
	/// <summary>
	/// Tears down any open options screen and its pending callbacks first, so a screen built right
	/// afterwards starts from an empty optionsGroup (OptionsOneScreen calls this). Input pauses at
	/// once, but the freeze waits 0.04 s in PauseFoReal.
	/// </summary>
	public void Pause() {// Pause
        CancelInvoke("OptionsOneScreen");
        CancelInvoke("OptionsTwoScreen");
        CancelInvoke("OptionsThreeScreen");
        CancelInvoke("OptionsOneFade");
        CancelInvoke("OptionsTwoFade");
        CancelInvoke("OptionsThreeFade");
        CancelInvoke("OptionsOneDestroy");
        CancelInvoke("OptionsTwoDestroy");
        CancelInvoke("OptionsThreeDestroy");
        OptionsOneDestroy();
        OptionsTwoDestroy();
        OptionsThreeDestroy();


        // Resume cancels this if it runs first, so a quick resume is not followed by a late
        // freeze.
        Invoke("PauseFoReal", 0.04f);

		GreyFade.StartFadeIn();
		pauseButton.hidden = true;
		playButton.hidden = false;
		InputHelper.Pause(true);
	}

	/// <summary>
	/// With time scale at 0, Time.deltaTime is 0, so Update's medal timer stops until Resume.
	/// </summary>
	void PauseFoReal() {
        Time.timeScale = 0;
	}
	
	/// <summary>
	/// Restores time scale first, then fades out whichever options screen optionScreenNum names.
	/// </summary>
	public void Resume() {
		GreyFade.StartFadeOut();
		CancelInvoke("PauseFoReal");
        Time.timeScale = 1;


		
		if(inOptions) {
			CancelInvoke("Pause");
	        CancelInvoke("OptionsOneScreen");
	        CancelInvoke("OptionsTwoScreen");
	        CancelInvoke("OptionsThreeScreen");

			if(optionScreenNum == 1) {
				OptionsOneFade();
			}
			if(optionScreenNum == 2) {
				OptionsTwoFade();
			}
			if(optionScreenNum == 3) {
				OptionsThreeFade();
			}


			inOptions = false;
		}
		
		InputHelper.Pause(false);
		
		pauseButton.hidden = false;
		playButton.hidden = true;
	}
	
	/// <summary>
	/// Builds the top-right pause/play pair and mute pair. Both buttons of a pair sit at the same
	/// spot, and only one of each pair is visible. Offsets are measured from the top-right corner.
	/// On iPad and iPhone the mute pair gets −100, −100, and on platforms that are neither web nor
	/// mobile both pairs stay at 1, 1.
	/// </summary>
	public void DrawButtonsInGame() {
		Vector2 pauseButtonPos = Vector2.one; //X = width from right, Y = Height from top
		Vector2 muteButtonPos = Vector2.one;
		
		if(UIHelper.platform == UIHelper.PlatformScales.Web) {
			pauseButtonPos = new Vector2(15, 65);
			muteButtonPos = new Vector2(60, 20);
		} else if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			pauseButtonPos = new Vector2(30, 30);
			muteButtonPos = new Vector2(-100, -100);
		}
		
		
		// muteButton01 mutes and muteButton02 unmutes; tapping one hides it and shows the other.
		muteButton01 = UIHelper.CreateButton("mute-01.png", "mute-02.png", (int)muteButtonPos.x, (int)muteButtonPos.y, UIHelper.Align.TopRight);
		muteButton02 = UIHelper.CreateButton("mute-03.png", "mute-04.png", (int)muteButtonPos.x, (int)muteButtonPos.y, UIHelper.Align.TopRight);
		// Mutes both channels together. If an options screen is open, the screen-one audio
		// backgrounds switch to the muted image.
		muteButton01.onTouchUpInside += (sender) => {
			Debug.Log("Muting");
			AudioHelper.MuteSfx();
			AudioHelper.MuteMusic();
			muteButton01.hidden = true;
			muteButton02.hidden = false;
			
			if(inOptions) {
				musicBg1.hidden = false;
				musicBg2.hidden = true;
				sfxBg1.hidden = false;
				sfxBg2.hidden = true;
			}
			
		};
		muteButton02.onTouchUpInside += (sender) => {
			Debug.Log("Resuming");
			AudioHelper.ResumeSfx();
			AudioHelper.ResumeMusic();
			muteButton01.hidden = false;
			muteButton02.hidden = true;
			
			if(inOptions) {
				musicBg1.hidden = true;
				musicBg2.hidden = false;
				sfxBg1.hidden = true;
				sfxBg2.hidden = false;
			}
		};
		
		
		// The unmute button shows only when both channels are already muted; if either one still
		// plays, the mute button shows. Example: music muted and sfx on leaves muteButton01
		// visible.
		if(AudioHelper.musicMute == false || AudioHelper.sfxMute == false) {
			muteButton01.hidden = false;
			muteButton02.hidden = true;
		} else {
			muteButton01.hidden = true;
			muteButton02.hidden = false;
		}

		if(UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			playButton = UIHelper.CreateButton("play-01-large.png", "play-02-large.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
			pauseButton = UIHelper.CreateButton("pause-01-large.png", "pause-02-large.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
		} else {
			playButton = UIHelper.CreateButton("play-01.png", "play-02.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
			pauseButton = UIHelper.CreateButton("pause-01.png", "pause-02.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
		}
		
		
		// Ignored after the match is decided. Otherwise it pauses and opens screen one, which
		// calls Pause again.
		pauseButton.onTouchUpInside += (sender) => {
			if(!finished){
				Pause();
                OptionsOneScreen();
			}
		};
		playButton.onTouchUpInside += (sender) => {
			Resume();
		};
		
		pauseButton.hidden = false;
		playButton.hidden = true;
	}
	
	/// <summary>
	/// Same wiring as DrawButtonsInGame, but with the small pause and play images on every
	/// platform.
	/// </summary>
	public void DrawButtonsInMenu() {
		Vector2 pauseButtonPos = Vector2.one; //X = width from right, Y = Height from top
		Vector2 muteButtonPos = Vector2.one;
		
		if(UIHelper.platform == UIHelper.PlatformScales.Web) {
			pauseButtonPos = new Vector2(15, 65);
			muteButtonPos = new Vector2(60, 20);
		} else if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			pauseButtonPos = new Vector2(30, 30);
			muteButtonPos = new Vector2(-100, -100);
		}
		
		
		muteButton01 = UIHelper.CreateButton("mute-01.png", "mute-02.png", (int)muteButtonPos.x, (int)muteButtonPos.y, UIHelper.Align.TopRight);
		muteButton02 = UIHelper.CreateButton("mute-03.png", "mute-04.png", (int)muteButtonPos.x, (int)muteButtonPos.y, UIHelper.Align.TopRight);
		muteButton01.onTouchUpInside += (sender) => {
			Debug.Log("Muting");
			AudioHelper.MuteSfx();
			AudioHelper.MuteMusic();
			muteButton01.hidden = true;
			muteButton02.hidden = false;
			
			if(inOptions) {
				musicBg1.hidden = false;
				musicBg2.hidden = true;
				sfxBg1.hidden = false;
				sfxBg2.hidden = true;
			}
			
		};
		muteButton02.onTouchUpInside += (sender) => {
			Debug.Log("Resuming");
			AudioHelper.ResumeSfx();
			AudioHelper.ResumeMusic();
			muteButton01.hidden = false;
			muteButton02.hidden = true;
			
			if(inOptions) {
				musicBg1.hidden = true;
				musicBg2.hidden = false;
				sfxBg1.hidden = true;
				sfxBg2.hidden = false;
			}
		};
		
		
		if(AudioHelper.musicMute == false || AudioHelper.sfxMute == false) {
			muteButton01.hidden = false;
			muteButton02.hidden = true;
		} else {
			muteButton01.hidden = true;
			muteButton02.hidden = false;
		}
		
		playButton = UIHelper.CreateButton("play-01.png", "play-02.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
		pauseButton = UIHelper.CreateButton("pause-01.png", "pause-02.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
		
		
		pauseButton.onTouchUpInside += (sender) => {
			if(!finished){
				Pause();
                OptionsOneScreen();
			}
		};
		playButton.onTouchUpInside += (sender) => {
			Resume();
		};
		
		pauseButton.hidden = false;
		playButton.hidden = true;
	}
	
	/// <summary>
	/// Same wiring again for level select. The pause handler still opens options screen one on this
	/// instance.
	/// </summary>
	public void DrawButtonsInLevelSelect() {
		Vector2 pauseButtonPos = Vector2.one; //X = width from right, Y = Height from top
		Vector2 muteButtonPos = Vector2.one;
		
		if(UIHelper.platform == UIHelper.PlatformScales.Web) {
			pauseButtonPos = new Vector2(15, 65);
			muteButtonPos = new Vector2(60, 20);
		} else if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			pauseButtonPos = new Vector2(30, 30);
			muteButtonPos = new Vector2(-100, -100);
		}
		
		
		muteButton01 = UIHelper.CreateButton("mute-01.png", "mute-02.png", (int)muteButtonPos.x, (int)muteButtonPos.y, UIHelper.Align.TopRight);
		muteButton02 = UIHelper.CreateButton("mute-03.png", "mute-04.png", (int)muteButtonPos.x, (int)muteButtonPos.y, UIHelper.Align.TopRight);
		muteButton01.onTouchUpInside += (sender) => {
			Debug.Log("Muting");
			AudioHelper.MuteSfx();
			AudioHelper.MuteMusic();
			muteButton01.hidden = true;
			muteButton02.hidden = false;
			
			if(inOptions) {
				musicBg1.hidden = false;
				musicBg2.hidden = true;
				sfxBg1.hidden = false;
				sfxBg2.hidden = true;
			}
			
		};
		muteButton02.onTouchUpInside += (sender) => {
			Debug.Log("Resuming");
			AudioHelper.ResumeSfx();
			AudioHelper.ResumeMusic();
			muteButton01.hidden = false;
			muteButton02.hidden = true;
			
			if(inOptions) {
				musicBg1.hidden = true;
				musicBg2.hidden = false;
				sfxBg1.hidden = true;
				sfxBg2.hidden = false;
			}
		};
		
		
		if(AudioHelper.musicMute == false || AudioHelper.sfxMute == false) {
			muteButton01.hidden = false;
			muteButton02.hidden = true;
		} else {
			muteButton01.hidden = true;
			muteButton02.hidden = false;
		}
		
		playButton = UIHelper.CreateButton("play-01.png", "play-02.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
		pauseButton = UIHelper.CreateButton("pause-01.png", "pause-02.png", (int)pauseButtonPos.x, (int)pauseButtonPos.y, UIHelper.Align.TopRight);
		pauseButton.onTouchUpInside += (sender) => {
			if(!finished){
				Pause();
                OptionsOneScreen();
			}
		};
		playButton.onTouchUpInside += (sender) => {
			Resume();
		};
		
		pauseButton.hidden = false;
		playButton.hidden = true;
	}
	
	void DrawNubs() {
		
	}
	
	/// <summary>
	/// Each faction's ship count as tenths of the total population limit, rounded up: 13 ships
	/// against a limit of 50 gives ceil(2.6) = 3 bars. SetUpStatic runs every frame before the
	/// update.
	/// </summary>
	void UpdateNubs() {
		
		int countJedi = Mathf.CeilToInt((float)Ship3D.jediCount / Planet.PopulationLimitAll() * 10);
		int countDarkSide = Mathf.CeilToInt((float)Ship3D.darkSideCount / Planet.PopulationLimitAll() * 10);
		
		
		
		EnergyBarController.SetUpStatic();
		EnergyBarController.UpdateEnergyBarsFactionStatic(countJedi, countDarkSide);
	}
	
	/// <summary>
	/// The first owned planet in the list names the candidate faction. The second pass rejects the
	/// win if any other owned planet belongs to a different faction. Neutral planets never block
	/// the win, and with no owned planet canWin stays false. Example: owners Jedi, None, Jedi give
	/// a Jedi win; Jedi, DarkSide give none.
	/// </summary>
	void CheckWinDomination() {
		bool canWin = false;
		winningFaction = ShipSprite.Faction.None;
		foreach(Planet planet in Planet.planetList) {
			if(planet.studPile.faction != ShipSprite.Faction.None) {
				winningFaction = planet.studPile.faction;
				canWin = true;
				break;
			}
		}
		foreach(Planet planet in Planet.planetList) {
			if(planet.studPile.faction != ShipSprite.Faction.None) {
				if(winningFaction != planet.studPile.faction) {
					canWin = false;
				}
			}
		}
		// On a win the AI is switched off, the zoom starts after 3 s and the result screen after 7
		// s. finished is set now, so these Invokes are scheduled only once.
		if(canWin == true) {
			if(GetComponent<EnemyAIBasic>() != null) {
				GetComponent<EnemyAIBasic>().enabled = false;
			}
			
			Invoke("StartZoomIn", 3);
			finished = true;
			
			if(winningFaction ==  InputHelper.inputFaction) {
				Invoke("GameOverWin", 7);
			} else {
				Invoke("GameOverLose", 7);
			}
		}
	}

	/// <summary>
	/// Red numbers mark the countdown. Ticks start 1 s after setup and repeat every second.
	/// </summary>
	void SetUpSurvival() {
		survivalTimerUI = UIHelper.CreateText(" ", Color.white, -50, 60, UIHelper.Align.Bottom, UITextAlignMode.Center, UITextVerticalAlignMode.Middle, 1.5f, 0, "agencyfb-bold-numbers", "agencyfb-bold-numbers_0_red.png");
		InvokeRepeating("UpdateSurvival", 1, 1);
	}

	/// <summary>
	/// Counting mode reuses survivalTimer as elapsed seconds, starting from 0.
	/// </summary>
	void SetUpTimer() {
		survivalTimer = 0;
		survivalTimerUI = UIHelper.CreateText(" ", Color.white, -50, 60, UIHelper.Align.Bottom, UITextAlignMode.Center, UITextVerticalAlignMode.Middle, 1.5f, 0, "agencyfb-bold-numbers", "agencyfb-bold-numbers_0.png");
		InvokeRepeating("UpdateTimer", 1, 1);
	}

	/// <summary>
	/// Adds one second and formats the total as hh:mm:ss. Example: 3725 gives hours 1, minutes
	/// floor(3725/60) % 60 = 2 and seconds 5, shown as 01:02:05.
	/// </summary>
	void UpdateTimer() {

		if(pause || finished) {
			return;
		}
		
		survivalTimer ++;
		if(survivalTimer < 0) {
			survivalTimer = 0;
		}
		hours = Mathf.FloorToInt(survivalTimer / 3600);

		string text = "";

		if(hours < 10) {
			text = "0" + hours + ":";
		} else {
			text = hours + ":";
		}
		
		if((survivalTimer/60) % 60 < 10) {
			text += "0" + Mathf.FloorToInt(survivalTimer/60) % 60 + ":";
		} else {
			text += Mathf.FloorToInt(survivalTimer/60) % 60 + ":";
		}
		
		// Reduces the total to seconds within the minute by repeated subtraction, which matches %
		// 60 for non-negative values.
		int secs = (int)survivalTimer;
		while (secs >= 60) {
			secs -= 60;
		}
		
		if(secs > 9) {
			text += "" + secs + "";
		} else {
			text += "0" + secs + "";
		}
		
		survivalTimerUI.text = text;
	}
	
	/// <summary>
	/// Removes one second, clamps at 0 and shows 00:m:ss with a single zero before the minutes.
	/// Example: from 90, the first tick gives 89, shown as 00:01:29. CheckWinSurvival sees the 0 on
	/// the frame after it is reached.
	/// </summary>
	void UpdateSurvival() {
		if(pause || finished) {
			return;
		}
		
		survivalTimer --;

		if(survivalTimer < 0) {
			survivalTimer = 0;
		}

		string text = "00:";

		text += "0" + Mathf.FloorToInt(survivalTimer/60) + ":";
		
		int secs = (int)survivalTimer;
		while (secs >= 60) {
			secs -= 60;
		}
		
		if(secs > 9) {
			text += "" + secs + "";
		} else {
			text += "0" + secs + "";
		}
		
		survivalTimerUI.text = text;
	}
	
	/// <summary>
	/// Fires once survivalTimer is 0 or less. The player's faction is recorded as winner, and the
	/// zoom (0.5 s) and the win screen (4 s) come sooner than in the other modes.
	/// </summary>
	void CheckWinSurvival() {
		bool canWin = false;
		
		if(survivalTimer <= 0) {
			canWin = true;
		}
		
		if(canWin == true) {
			winningFaction = InputHelper.inputFaction;
			if(GetComponent<EnemyAIBasic>() != null) {
				GetComponent<EnemyAIBasic>().enabled = false;
			}
			
			Invoke("StartZoomIn", 0.5f);
			finished = true;
			Invoke("GameOverWin", 4);
		}
	}
	
	/// <summary>
	/// Each pass of the first loop reads planetList[0], so the candidate is the first planet's
	/// owner, and only if that planet is owned. The second loop counts neutral planets as
	/// mismatches, so every planet must belong to that faction. Example: Jedi, Jedi, None gives no
	/// win; Jedi, Jedi, Jedi gives a Jedi win.
	/// </summary>
	void CheckWinCaptureEveryPlanet() {
		bool canWin = false;
		winningFaction = ShipSprite.Faction.None;
		foreach(Planet planet in Planet.planetList) {
			if(Planet.planetList[0].studPile.faction != ShipSprite.Faction.None) {
				winningFaction = Planet.planetList[0].studPile.faction;
				canWin = true;
				break;
			}
		}
		foreach(Planet planet in Planet.planetList) {
			if(winningFaction != planet.studPile.faction) {
				canWin = false;
			}
		}
		if(canWin == true) {
			if(GetComponent<EnemyAIBasic>() != null) {
				GetComponent<EnemyAIBasic>().enabled = false;
			}
			
			Invoke("StartZoomIn", 3);
			finished = true;
			if(winningFaction == InputHelper.inputFaction) {
				Invoke("GameOverWin", 7);
			} else {
				Invoke("GameOverLose", 7);
			}
		}
	}
	
	/// <summary>
	/// The candidate is the first planet's owner, as in CheckWinCaptureEveryPlanet, but neutral
	/// planets are skipped in the check, as in CheckWinDomination. If the first planet is neutral,
	/// no win is found this frame.
	/// </summary>
	void CheckWinPerformMove() {
		bool canWin = false;
		winningFaction = ShipSprite.Faction.None;
		foreach(Planet planet in Planet.planetList) {
			if(Planet.planetList[0].studPile.faction != ShipSprite.Faction.None) {
				winningFaction = Planet.planetList[0].studPile.faction;
				canWin = true;
				break;
			}
		}
		foreach(Planet planet in Planet.planetList) {
			if(planet.studPile.faction != ShipSprite.Faction.None) {
				if(winningFaction != planet.studPile.faction) {
					canWin = false;
				}
			}
		}
		if(canWin == true) {
			if(GetComponent<EnemyAIBasic>() != null) {
				GetComponent<EnemyAIBasic>().enabled = false;
			}
			
			
			Invoke("StartZoomIn", 3);
			finished = true;
			if(winningFaction == InputHelper.inputFaction) {
				Invoke("GameOverWin", 7);
			} else {
				Invoke("GameOverLose", 7);
			}
		}
	}
	
	/// <summary>
	/// Same test and timing as CheckWinPerformMove.
	/// </summary>
	void CheckWinPerformSpecial() {
		bool canWin = false;
		winningFaction = ShipSprite.Faction.None;
		foreach(Planet planet in Planet.planetList) {
			if(Planet.planetList[0].studPile.faction != ShipSprite.Faction.None) {
				winningFaction = Planet.planetList[0].studPile.faction;
				canWin = true;
				break;
			}
		}
		foreach(Planet planet in Planet.planetList) {
			if(planet.studPile.faction != ShipSprite.Faction.None) {
				if(winningFaction != planet.studPile.faction) {
					canWin = false;
				}
			}
		}
		if(canWin == true) {
			if(GetComponent<EnemyAIBasic>() != null) {
				GetComponent<EnemyAIBasic>().enabled = false;
			}
			
			
			Invoke("StartZoomIn", 3);
			finished = true;
			if(winningFaction == InputHelper.inputFaction) {
				Invoke("GameOverWin", 7);
			} else {
				Invoke("GameOverLose", 7);
			}
		}
	}


	/// <summary>
	/// Same test as CheckWinPerformMove. On a result it also stops the UpdateTimer ticks, so the
	/// shown time stops.
	/// </summary>
	void CheckWinHighlight() {
            bool canWin = false;
            winningFaction = ShipSprite.Faction.None;
            foreach (Planet planet in Planet.planetList)
            {
                if (Planet.planetList[0].studPile.faction != ShipSprite.Faction.None)
                {
                    winningFaction = Planet.planetList[0].studPile.faction;
                    canWin = true;
                    break;
                }
            }
            foreach (Planet planet in Planet.planetList)
            {
                if (planet.studPile.faction != ShipSprite.Faction.None)
                {
                    if (winningFaction != planet.studPile.faction)
                    {
                        canWin = false;
                    }
                }
            }
            if (canWin == true)
            {
                if (GetComponent<EnemyAIBasic>() != null)
                {
                    GetComponent<EnemyAIBasic>().enabled = false;
                }


                Invoke("StartZoomIn", 3);
                finished = true;
                if (winningFaction == InputHelper.inputFaction)
                {
                    CancelInvoke("UpdateTimer");
                    Invoke("GameOverWin", 7);
                }
                else
                {
                    CancelInvoke("UpdateTimer");
                    Invoke("GameOverLose", 7);
                }
            }
	}
	
	/// <summary>
	/// Locks input and lerps the camera to a point 5 units left, 2 units along −z and 2.35 units up
	/// from the player's minifig, facing +x. Throws if miniFigDict has no entry for the player's
	/// faction. Music 1 follows a player win and music 2 a loss. Minifigs of the winning faction
	/// play the win animation and all others play the lose animation.
	/// </summary>
	void StartZoomIn() {
		SpecialWepIndicator.HideSpecialGameOver();
		InputHelper.Pause(true);
		survivalTimerUI.hidden = true;

		CameraControlHelper.cch.StartLerpTo(MiniFig.miniFigDict[InputHelper.inputFaction].transform.position + (Vector3.left * 5) + (Vector3.forward * -2) + (Vector3.up * 2.35f), Quaternion.LookRotation(-Vector3.left), 1f, 2.3f, true);


		if(winningFaction == InputHelper.inputFaction) {
			AudioHelper.PlayMusic(1, false);
		} else {
			AudioHelper.PlayMusic(2, false);
		}
		
		foreach(MiniFig miniFig in MiniFig.miniFigDict.Values) {
			if(miniFig.faction != winningFaction) {
				miniFig.PlayAnimation(MiniFig.AnimationTypes.lose);
			} else {
				miniFig.PlayAnimation(MiniFig.AnimationTypes.win);
			}
		}
	}

	void GameOverWin() {
		won = true;
		GameOverScreen();
	}

	void GameOverLose() {
		won = false;
		GameOverScreen();
	}
	
	/// <summary>
	/// Clears the statics, then reloads the scene that is currently open.
	/// </summary>
	public static void ResetGame(bool fullReset) {
		ResetGame();
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	/// <summary>
	/// Resume runs first, so time scale is 1 and any options screen is faded out before the statics
	/// are cleared. The minifig dictionary is cleared both before and after.
	/// </summary>
	public static void ResetGame() {
		MiniFig.miniFigDict.Clear();
		if(gameUI != null) {
			gameUI.Resume();
		}
		
		Planet.planetList = new List<Planet>(); //CLEAR
		Ship3D.Clear(); //CLEAR
		Explosion.Clear(); //CLEAR
		Shot.Clear(); //CLEAR

		MiniFig.miniFigDict.Clear();
		StudPile.studPiles.Clear();
	}
	
	void GameOverScreen() {
		AudioHelper.levelOver = true;

		// Adds the underlay camera only if the scene has none.
		if(GameObject.Find("Underlay Camera") == null) {
			Instantiate(Resources.Load("EndLevelUI/Underlay Camera"));
		}

		// The circle prefab is picked by the player's minifig name plus "Circle". It is drawn by
		// the Overlay Camera, which must exist, and starts at z −8 before tweening to −3.
		miniFigCircle = Instantiate(Resources.Load("CharacterPrefabs/Circles/" + MiniFig.miniFigDict[InputHelper.inputFaction].name + "Circle")) as GameObject;
		miniFigCircle.GetComponent<MinifigCircleUI>().cam = GameObject.Find("Overlay Camera").GetComponent<Camera>();
		miniFigCircle.transform.position = new Vector3(0.5f, 3.3f, -8);
		miniFigCircle.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		miniFigCircle.layer = LayerMask.NameToLayer("OverUI");

		// Only wins save the medal tier and the time since the scene loaded; a loss is only
		// logged.
		if(won == true) {
			SaveHelper.SetMedalsUnlocked(LevelSelectUI.levelNumberCurrent, (PlanetSelect.Medals)medalLevel);
			SaveHelper.UpdateTime(Time.timeSinceLevelLoad);
			TrackingHelper.LogLevelWon((PlanetSelect.Medals)medalLevel);
		} else {
			TrackingHelper.LogLevelLost();
		}
		
		// Moves every child onto the circle's layer so the whole circle renders with the same
		// camera.
		foreach(Transform trans in miniFigCircle.GetComponentsInChildren<Transform>()) {
			trans.gameObject.layer = miniFigCircle.gameObject.layer;
		}
		
		miniFigCircle.GetComponent<MinifigCircleUI>().TweenTo(new Vector3(0.5f, 3.3f, -3));
		
		
		
		
		gameOverGroup.Add(UIHelper.CreateImageCenter("level-complete-bg.png"));
		
		// On a win: menu on the left, next level in the centre, replay on the right. On a loss:
		// menu on the left, replay in the centre. Each button sets its flag and starts the fade;
		// GameOverDestroy acts on the flag.
		UIButton menu = UIHelper.CreateButtonCenter("op-button-menu-01.png", "op-button-menu-03.png", -100, 165);
		gameOverGroup.Add(menu);
		UIHelper.ScaleElementRel(menu, 0.7f);
		menu.onTouchUpInside += (sender) => {
			selectLevel = true;
			GameOverFade();
		};

		if(won == true) {
			UIButton play = UIHelper.CreateButtonCenter("op-button-ff-01.png", "op-button-ff-02.png", 0, 175);
			gameOverGroup.Add(play);
			play.onTouchUpInside += (sender) => {
				nextLevel = true;
				GameOverFade();
			};
			
			UIButton replay = UIHelper.CreateButtonCenter("op-button-replay-01.png", "op-button-replay-03.png", 102, 165);
			gameOverGroup.Add(replay);
			UIHelper.ScaleElementRel(replay, 0.7f);
			replay.onTouchUpInside += (sender) => {
				resetGame = true;
				GameOverFade();
			};
		} else {
			UIButton replay = UIHelper.CreateButtonCenter("op-button-replay-01.png", "op-button-replay-03.png", 0, 175);
			gameOverGroup.Add(replay);
			replay.onTouchUpInside += (sender) => {
				resetGame = true;
				GameOverFade();
			};
		}

		if(won) {
			gameOverGroup.Add(UIHelper.CreateImageCenter("complete-tick.png", 0, -180));
		} else {
			gameOverGroup.Add(UIHelper.CreateImageCenter("complete-cross.png", 0, -180));
		}

		Invoke("GameOverTextAdd", 0.6f); //STUPID INVOKE to keep pixels perfect atm
		
		// alphaFromTo takes the duration first, so each element goes from alpha 0 to 1 over 1 s.
		// The stats text arrives 0.6 s later and is not in these loops yet.
		foreach(var elem in gameOverGroup) {
			elem.alphaFromTo(1, 0, 1, Easing.Linear.easeIn);
		}
		foreach(var elem in gameObjectTextGroup) {
			elem.alphaFromTo(1, 0, 1, Easing.Linear.easeIn);
		}
		
		Invoke("GameOverUnderUI", 0.7f);
		
	}
	
	/// <summary>
	/// Skipped if the player has already tapped a result button. For a Dark Side player the spawned
	/// counts are swapped, so shipsSpawnedJedi holds the player's side and shipsSpawnedDarkSide the
	/// opponent's. The opponent's count is shown at x −43 and the player's at 154.
	/// </summary>
	void GameOverTextAdd() {
		if(fading) {
			return;
		}
		
		int shipsSpawnedJedi = Ship3D.jediShipsSpawned;
		int shipsSpawnedDarkSide = Ship3D.darkSideShipsSpawned;
		if(InputHelper.inputFaction == ShipSprite.Faction.DarkSide) {
			shipsSpawnedJedi = Ship3D.darkSideShipsSpawned;
			shipsSpawnedDarkSide = Ship3D.jediShipsSpawned;
		}
		
		// Destroyed count of the opposing faction.
		int shipsDestroyedDarkSide = Ship3D.darkSideShipsDestroyed;
		if(InputHelper.inputFaction == ShipSprite.Faction.DarkSide) {
			shipsDestroyedDarkSide = Ship3D.jediShipsDestroyed;
		}
		
		// survivalTimer is the elapsed time in counting modes and the time left in Survival.
		// Example: 125 gives seconds 05, minutes 02 and hours 00.
		float survivalTimeRez = survivalTimer;
		string textSecs = "";
		var secsInt = Mathf.FloorToInt(survivalTimeRez);
		while (secsInt >= 60) {
			secsInt -= 60;
		}
		if(secsInt > 9) {
			textSecs += "" + secsInt + "";
		} else {
			textSecs += "0" + secsInt + "";
		}

		survivalTimeRez = survivalTimer;
		string textMin = "";
		int minutes = Mathf.FloorToInt(survivalTimeRez/60);
		while (minutes >= 60) {
			minutes -= 60;
		}
		
		if(minutes > 9) {
			textMin += "" + minutes + "";
		} else {
			textMin += "0" + minutes + "";
		}
		
		survivalTimeRez = survivalTimer;
		string textHours = "";
		// This local hides the hours field. Any value of 99 hours or more shows as 99.
		int hours = Mathf.FloorToInt(survivalTimeRez / 60 / 60);
		
		if(hours >= 99) {
			textHours = "99";
		} else if(hours > 9) {
			textHours += "" + hours + "";
		} else {
			textHours += "0" + hours + "";
		}
		
		gameObjectTextGroup.Add(UIHelper.CreateTextCenter(shipsSpawnedDarkSide + "", Color.white, -43, -76));
		gameObjectTextGroup.Add(UIHelper.CreateTextCenter(shipsSpawnedJedi + "", Color.white, 154, -76));
		
		int pixelsOff = 0;
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			pixelsOff = -3;
		}
		
		gameObjectTextGroup.Add(UIHelper.CreateTextCenter(shipsDestroyedDarkSide + "", Color.white, -43, 8 + pixelsOff));
		gameObjectTextGroup.Add(UIHelper.CreateTextCenter(textHours, Color.white, 35, 8 + pixelsOff));
		gameObjectTextGroup.Add(UIHelper.CreateTextCenter(textMin, Color.white, 74, 8 + pixelsOff));
		gameObjectTextGroup.Add(UIHelper.CreateTextCenter(textSecs, Color.white, 113, 8 + pixelsOff));
		
		
		// A loss shows no medal image.
		if(!won) {
			
		} else if(medalLevel == 3) {
			gameOverGroup.Add(UIHelper.CreateImageCenter("medal-gold-end.png", 161, 24 + pixelsOff));
		} else if(medalLevel == 2) {
			gameOverGroup.Add(UIHelper.CreateImageCenter("medal-silver-end.png", 161, 24 + pixelsOff));
		} else if(medalLevel == 1) {
			gameOverGroup.Add(UIHelper.CreateImageCenter("medal-bronze-end.png", 161, 24 + pixelsOff));
		}
		
		// Survival shows empty target times. Other modes show 10:00 for bronze, then the silver
		// and gold targets; with 60 and 45 these read 01:00 and 00:45.
		if(winMode == WinMode.Survival) {
			gameObjectTextGroup.Add(UIHelper.CreateTextCenter("" + "", Color.white, -152, 70));
			gameObjectTextGroup.Add(UIHelper.CreateTextCenter("" + "", Color.white, -20, 70));
			gameObjectTextGroup.Add(UIHelper.CreateTextCenter("" + "", Color.white, 115, 70));
		} else {
			gameObjectTextGroup.Add(UIHelper.CreateTextCenter(GetTimeStringMins(600) + ":" + GetTimeStringSecs(600), Color.white, -152, 70));
			gameObjectTextGroup.Add(UIHelper.CreateTextCenter(GetTimeStringMins(silverTime) + ":" + GetTimeStringSecs(silverTime), Color.white, -20, 70));
			gameObjectTextGroup.Add(UIHelper.CreateTextCenter(GetTimeStringMins(goldTime) + ":" + GetTimeStringSecs(goldTime), Color.white, 115, 70));
		}
		
		TrackingHelper.LogShipData(Ship3D.jediShipsSpawned, Ship3D.jediShipsDestroyed, Ship3D.darkSideShipsSpawned, Ship3D.darkSideShipsDestroyed);

	}
	
	/// <summary>
	/// Returns only the zero-padded minute field within the hour: 600 gives 10, and 3660 gives 01.
	/// </summary>
	string GetTimeStringMins(float setTime) {
		float survivalTimeRez = setTime;
		string textSecs = "";
		var secsInt = Mathf.FloorToInt(survivalTimeRez);
		while (secsInt >= 60) {
			secsInt -= 60;
		}
		if(secsInt > 9) {
			textSecs += "" + secsInt + "";
		} else {
			textSecs += "0" + secsInt + "";
		}
		
		survivalTimeRez = setTime;
		string textMin = "";
		int minutes = Mathf.FloorToInt(survivalTimeRez/60);
		while (minutes >= 60) {
			minutes -= 60;
		}
		
		if(minutes > 9) {
			textMin += "" + minutes + "";
		} else {
			textMin += "0" + minutes + "";
		}
		
		survivalTimeRez = setTime;
		string textHours = "";
		int hours = Mathf.FloorToInt(survivalTimeRez / 60 / 60);
		
		if(hours >= 99) {
			textHours = "99";
		} else if(hours > 9) {
			textHours += "" + hours + "";
		} else {
			textHours += "0" + hours + "";
		}

		return textMin;
	}
	
	/// <summary>
	/// Returns only the zero-padded seconds field: 600 gives 00, 45 gives 45, and 65 gives 05.
	/// </summary>
	string GetTimeStringSecs(float setTime) {
		float survivalTimeRez = setTime;
		string textSecs = "";
		var secsInt = Mathf.FloorToInt(survivalTimeRez);
		while (secsInt >= 60) {
			secsInt -= 60;
		}
		if(secsInt > 9) {
			textSecs += "" + secsInt + "";
		} else {
			textSecs += "0" + secsInt + "";
		}
		
		survivalTimeRez = setTime;
		string textMin = "";
		int minutes = Mathf.FloorToInt(survivalTimeRez/60);
		while (minutes >= 60) {
			minutes -= 60;
		}
		
		if(minutes > 9) {
			textMin += "" + minutes + "";
		} else {
			textMin += "0" + minutes + "";
		}
		
		survivalTimeRez = setTime;
		string textHours = "";
		int hours = Mathf.FloorToInt(survivalTimeRez / 60 / 60);
		
		if(hours >= 99) {
			textHours = "99";
		} else if(hours > 9) {
			textHours += "" + hours + "";
		} else {
			textHours += "0" + hours + "";
		}

		return textSecs;
	}
	
	/// <summary>
	/// Loads the faction-specific end-level prefab with the -iPad suffix on every platform and
	/// changes only its placement; on iPhone it is also scaled by 1.192. Invoke discards the
	/// returned object.
	/// </summary>
	public GameObject GameOverUnderUI() {
		GameObject postFX;
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			postFX = Instantiate(Resources.Load("EndLevelUI/FinishedUI-"+InputHelper.inputFaction.ToString() + "-iPad")) as GameObject;
			postFX.transform.position = new Vector3(0, -0.09f, 0.02f);
			postFX.transform.localScale = Vector3.one * 1.192f;
		} else if(UIHelper.platform == UIHelper.PlatformScales.iPad) {
			postFX = Instantiate(Resources.Load("EndLevelUI/FinishedUI-"+InputHelper.inputFaction.ToString() + "-iPad")) as GameObject;
			postFX.transform.position = new Vector3(0, -0.01f, 0);
		} else {
			postFX = Instantiate(Resources.Load("EndLevelUI/FinishedUI-"+InputHelper.inputFaction.ToString() + "-iPad")) as GameObject;
			postFX.transform.position = new Vector3(0, -0.02f, -0.03f);
		}
		
		return postFX;
	}
	
	/// <summary>
	/// Setting fading stops a pending GameOverTextAdd. A new BlackOut on layer OverUI2 is hidden,
	/// then faded in over the results. The circle tweens back to z −11, and sprites and numbers
	/// fade to 0 over 1 s, with the numbers also hidden at once. GameOverDestroy runs 1 s later.
	/// </summary>
	void GameOverFade() {
		fading = true;
		fadeIn = Instantiate(Resources.Load("BlackOut")) as GameObject;
		fadeIn.transform.position = new Vector3(-2,0,0);
		fadeIn.layer = LayerMask.NameToLayer("OverUI2");
		fadeIn.GetComponent<GreyFade>().HideObj();
		fadeIn.GetComponent<GreyFade>().StartFadeInObj();
		
		
		miniFigCircle.GetComponent<MinifigCircleUI>().TweenTo(new Vector3(0.5f, 3.3f, -11));
		
		foreach(var elem in gameOverGroup) {
			elem.alphaTo(1, 0, Easing.Linear.easeIn);
		}
		
		foreach(var elem in gameObjectTextGroup) {
			elem.alphaTo(1, 0, Easing.Linear.easeIn);
		}

		foreach(var elem in gameObjectTextGroup) {
			elem.hidden = true;
		}
		
		Invoke("GameOverDestroy", 1);
	}
	
	void GameOverDestroy() {
		AudioHelper.levelOver = false;
		ResetGame();
		
		foreach(UISprite elem in gameOverGroup) {
			elem.destroy();
		}


		// Undoes the faction swap Awake made for levels above 20.
		if(LevelSelectUI.levelNumberCurrent > 20) {
			if(InputHelper.inputFaction == ShipSprite.Faction.Jedi) {
				InputHelper.inputFaction = ShipSprite.Faction.DarkSide;
			} else {
				InputHelper.inputFaction = ShipSprite.Faction.Jedi;
			}
		}

		// Level 23 is the last; a win on any other level unlocks the next level number.
		if(won && LevelSelectUI.levelNumberCurrent != 23) {
			SaveHelper.SetLevelsUnlocked(LevelSelectUI.levelNumberCurrent + 1);
		}

		string loadLevel = string.Empty;

		// The order matters: selectLevel wins over nextLevel, which wins over resetGame.
		if(selectLevel) {
			loadLevel = "levelSelect";
		} else if(nextLevel) {

			// Level 23 goes to Credits, and levels 10 and 20 play a transition scene with the from
			// and to planets set. These load directly and leave loadLevel empty, so the promo
			// counter is untouched.
			if(LevelSelectUI.levelNumberCurrent == 23) {
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("Credits");
			} else if(LevelSelectUI.levelNumberCurrent == 10) {
				Resources.UnloadUnusedAssets();
				LevelTransition.transitionFromPlanetNumber = 10;
				LevelTransition.transitionToPlanetNumber = 11;
				Application.LoadLevel("levelTransition");
			} else if(LevelSelectUI.levelNumberCurrent == 20) {
				Resources.UnloadUnusedAssets();
				LevelTransition.transitionFromPlanetNumber = 20;
				LevelTransition.transitionToPlanetNumber = 21;
				Application.LoadLevel("levelTransition");
			} else {
				loadLevel = LevelSelectUI.GetNextCutScene();
			}
		} else if(resetGame) {
			// Replay reloads at once and skips the promo counter.
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(Application.loadedLevelName);
			return;
		}

		if(loadLevel != string.Empty) {

			// Example with the initial value 2: the first two level loads go straight through (2
			// to 1, then 1 to 0). The third sets the counter to 4 and loads a promo scene, storing
			// the real destination in AA2UI.loadLevel.
			if(advertWaitLevels <= 0) {
				advertWaitLevels = 4;
				AA2UI.loadLevel = loadLevel;
				Resources.UnloadUnusedAssets();

				// Promo scene by level band: 0 to 3 AA2, 4 to 7 VideoPromo, 8 to 11 AA2, 12 to 15
				// VideoPromo, 16 to 19 AA2, 20 and above VideoPromo.
				if(LevelSelectUI.levelNumberCurrent >= 20) {
					Application.LoadLevel("VideoPromo");
				} else if(LevelSelectUI.levelNumberCurrent >= 16) {
					Application.LoadLevel("AA2");
				} else if(LevelSelectUI.levelNumberCurrent >= 12) {
					Application.LoadLevel("VideoPromo");
				} else if(LevelSelectUI.levelNumberCurrent >= 8) {
					Application.LoadLevel("AA2");
				} else if(LevelSelectUI.levelNumberCurrent >= 4) {
					Application.LoadLevel("VideoPromo");
				} else {
					Application.LoadLevel("AA2");
				}

			} else {
				Resources.UnloadUnusedAssets();
				advertWaitLevels--;
				Application.LoadLevel("" + loadLevel + "");
			}

			
		}
	}


    /// <summary>
    /// Opened from the pause button. The pause and play buttons are set here, then Pause flips them
    /// back, leaving play visible. Pause also destroys any previous screen before these sprites are
    /// added to optionsGroup.
    /// </summary>
    void OptionsOneScreen()
    {
		optionScreenNum = 1;
		inOptions = true;
		pauseButton.hidden = false;
		playButton.hidden = true;
		Pause();

		optionsGroup.Add(UIHelper.CreateImageCenter("options-bg-3.png"));

		sfxBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -65, 0);
		sfxBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -65, 0);
		
		optionsGroup.Add(sfxBg1);
		optionsGroup.Add(sfxBg2);
		
		// The 01 background shows while sfx is muted and the 02 background while it plays.
		sfxBg1.hidden = !AudioHelper.sfxMute;
		sfxBg2.hidden = AudioHelper.sfxMute;
		
		
		musicBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -190, 0);
		musicBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -190, 0);
		
		optionsGroup.Add(musicBg1);
		optionsGroup.Add(musicBg2);
		
		musicBg1.hidden = !AudioHelper.musicMute;
		musicBg2.hidden = AudioHelper.musicMute;
		
		
		
		
		// Toggles music only, then refreshes its background and the top-right mute pair using the
		// either-channel-on rule.
		UIButton audio1 = UIHelper.CreateButtonCenter("op-button-audio-07.png", "op-button-audio-06.png", -192, 0);
		audio1.onTouchUpInside += (sender) => { 
			if(AudioHelper.musicMute) {
				AudioHelper.ResumeMusic();
			} else {
				AudioHelper.MuteMusic();
			}
			
			musicBg1.hidden = !AudioHelper.musicMute;
			musicBg2.hidden = AudioHelper.musicMute;
			
			if(AudioHelper.musicMute == false || AudioHelper.sfxMute == false) {
				muteButton01.hidden = false;
				muteButton02.hidden = true;
			} else {
				muteButton01.hidden = true;
				muteButton02.hidden = false;
			}
			
		};
		optionsGroup.Add(audio1);
		
		UIButton audio2 = UIHelper.CreateButtonCenter("op-button-audio-08.png", "op-button-audio-05.png", -67, 0);
		audio2.onTouchUpInside += (sender) => { 
			if(AudioHelper.sfxMute) {
				AudioHelper.ResumeSfx();
			} else {
				AudioHelper.MuteSfx();
			}
			
			sfxBg1.hidden = !AudioHelper.sfxMute;
			sfxBg2.hidden = AudioHelper.sfxMute;
		
			if(AudioHelper.musicMute == false || AudioHelper.sfxMute == false) {
				muteButton01.hidden = false;
				muteButton02.hidden = true;
			} else {
				muteButton01.hidden = true;
				muteButton02.hidden = false;
			}
		};
		optionsGroup.Add(audio2);

		UIButton replayButton = UIHelper.CreateButtonCenter("op-button-replay-01.png", "op-button-replay-03.png", 65, 0);
        replayButton.onTouchUpInside += (sender) =>
        {
			// Disabled at once so a second tap cannot start a second reload.
			replayButton.disabled = true;

			// Undoes the faction swap for levels above 20, since Awake swaps again after the
			// reload.
			if(LevelSelectUI.levelNumberCurrent > 20) {
				if(InputHelper.inputFaction == ShipSprite.Faction.Jedi) {
					InputHelper.inputFaction = ShipSprite.Faction.DarkSide;
				} else {
					InputHelper.inputFaction = ShipSprite.Faction.Jedi;
				}
			}

            // ResetGame resumes, restoring time scale 1, and clears the statics before the reload.
            ResetGame(true);
			
        };
		optionsGroup.Add(replayButton);
		
		UIButton menuButton = UIHelper.CreateButtonCenter("op-button-menu-01.png", "op-button-menu-03.png", 190, 0);
        menuButton.onTouchUpInside += (sender) => {
			menuButton.disabled = true;
			// Resume restores time scale so the 0.4 s ExitGame Invoke can run while the screen
			// fades.
			Resume();

			if(LevelSelectUI.levelNumberCurrent > 20) {
				if(InputHelper.inputFaction == ShipSprite.Faction.Jedi) {
					InputHelper.inputFaction = ShipSprite.Faction.DarkSide;
				} else {
					InputHelper.inputFaction = ShipSprite.Faction.Jedi;
				}
			}

			Invoke("ExitGame", 0.4f);
			OptionsOneFade();
		};
		optionsGroup.Add(menuButton);
		
		UIButton closeButton;
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			closeButton = UIHelper.CreateButtonCenter("close-01-large.png", "close-02-large.png", 295, -84);
		} else {
			closeButton = UIHelper.CreateButtonCenter("close-01.png", "close-02.png", 285, -82);
		}
		// Resume already fades screen one because inOptions is set; the screen is then faded again
		// here.
		closeButton.onTouchUpInside += (sender) => { 
			Resume();
			OptionsOneFade();
		};
		optionsGroup.Add(closeButton);
		
		foreach(var elem in optionsGroup) {
			elem.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
		}
	}
	
	/// <summary>
	/// Fades each element to 0 over 0.5 s and destroys them all after 1 s.
	/// </summary>
	void OptionsOneFade() {
		foreach(var elem in optionsGroup) {
			elem.alphaTo(0.5f, 0, Easing.Linear.easeIn);
		}
		Invoke("OptionsOneDestroy", 1);
	}
	
	/// <summary>
	/// Clears the statics and logs the quit before loading level select.
	/// </summary>
	void ExitGame() {
		ResetGame();
		TrackingHelper.LogLevelQuit();
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("levelSelect");
	}
	
	void OptionsOneDestroy() {
		foreach(var elem in optionsGroup) {
			elem.destroy();
		}
		optionsGroup.Clear();
	}
    
	//Ask about if level progress should be retained
    void OptionsTwoScreen()
    {
		inOptions = true;
		optionScreenNum = 2;
		returnToPrev = false;
		
		optionsGroup.Add(UIHelper.CreateImageCenter("options-bg-2.png"));
		optionsGroup.Add(UIHelper.CreateImageCenter("op-button-return-03.png", 0, -60));
		optionsGroup.Add(UIHelper.CreateImageCenter("op-q-mark-01.png", 0, -150));

		// Reopens screen one or two after 1.1 s, just after this screen's 1 s destroy has cleared
		// optionsGroup.
		UIButton no = UIHelper.CreateButtonCenter("op-button-no-01.png", "op-button-no-03.png", -65, 60);
        no.onTouchUpInside += (sender) => {			
			if(prevOption == 1) {
				Invoke("OptionsOneScreen", 1.1f);
			} else {
				Invoke("OptionsTwoScreen", 1.1f);
			}

			OptionsTwoFade();
		};
		optionsGroup.Add(no);

		UIButton yes = UIHelper.CreateButtonCenter("op-button-yes-01.png", "op-button-yes-03.png", 65, 60);
        yes.onTouchUpInside += (sender) => {

			returnToPrev = true;

			OptionsTwoFade();
		};
		optionsGroup.Add(yes);
		
		foreach(var elem in optionsGroup) {
			elem.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
		}
	}
	
	void OptionsTwoFade() {
		foreach(var elem in optionsGroup) {
			elem.alphaTo(1, 0, Easing.Linear.easeIn);
		}
		Invoke("OptionsTwoDestroy", 1);
	}
	
	void OptionsTwoDestroy() {
		foreach(var elem in optionsGroup) {
			elem.destroy();
		}
		optionsGroup.Clear();


		// The Yes path leaves for the ReturnToLevelSelect01 scene once the fade is done.
		if(returnToPrev) {
			ResetGame();
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("ReturnToLevelSelect01");
		}

	}

    /// <summary>
    /// Screen three declares its own local backgrounds with the same names as the fields. Its
    /// toggles update these locals, while the top-right mute handlers touch the fields set by
    /// screen one.
    /// </summary>
    void OptionsThreeScreen()
    {
		inOptions = true;
		optionScreenNum = 3;

	optionsGroup.Add(UIHelper.CreateImageCenter("options-bg-1.png"));

	// The sfx background is placed by UIRelative at offset 0 from the centre.
	UIImage sfxBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", (int)UIRelative.xPixelsTo(UIxAnchor.Center, 0), (int)UIRelative.yPixelsTo(UIyAnchor.Center, 0));
	UIImage sfxBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", (int)UIRelative.xPixelsTo(UIxAnchor.Center, 0), (int)UIRelative.yPixelsTo(UIyAnchor.Center, 0));

	optionsGroup.Add(sfxBg1);
	optionsGroup.Add(sfxBg2);

	sfxBg1.hidden = !AudioHelper.sfxMute;
	sfxBg2.hidden = AudioHelper.sfxMute;


		UIImage musicBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -135, 0);
		UIImage musicBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -135, 0);

		optionsGroup.Add(musicBg1);
		optionsGroup.Add(musicBg2);

		musicBg1.hidden = !AudioHelper.musicMute;
		musicBg2.hidden = AudioHelper.musicMute;


		UIButton audio1 = UIHelper.CreateButtonCenter("op-button-audio-07.png", "op-button-audio-06.png", -135, 0);
		audio1.onTouchUpInside += (sender) => { 
			if(AudioHelper.musicMute) {
				AudioHelper.ResumeMusic();
			} else {
				AudioHelper.MuteMusic();
			}

			musicBg1.hidden = !AudioHelper.musicMute;
			musicBg2.hidden = AudioHelper.musicMute;

		};
		optionsGroup.Add(audio1);
		
		UIButton audio2 = UIHelper.CreateButtonCenter("op-button-audio-08.png", "op-button-audio-05.png");
		audio2.onTouchUpInside += (sender) => { 
			if(AudioHelper.sfxMute) {
				AudioHelper.ResumeSfx();
			} else {
				AudioHelper.MuteSfx();
			}

			sfxBg1.hidden = !AudioHelper.sfxMute;
			sfxBg2.hidden = AudioHelper.sfxMute;
		};
		optionsGroup.Add(audio2);
		
		UIButton replayButton = UIHelper.CreateButtonCenter("op-button-replay-01.png", "op-button-replay-03.png", 135, 0);
        replayButton.onTouchUpInside += (sender) => {
        };
		optionsGroup.Add(replayButton);
		
		UIButton closeButton;
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone) {
			closeButton = UIHelper.CreateButtonCenter("close-01-large.png", "close-02-large.png", 235, -84);
		} else {
			closeButton = UIHelper.CreateButtonCenter("close-01.png", "close-02.png", 223, -82);
		}
		// Restores time scale directly instead of calling Resume, so the grey-out, the pause/play
		// buttons, the input pause and inOptions are left unchanged.
		closeButton.onTouchUpInside += (sender) => { 
		    Time.timeScale = 1;
			OptionsThreeFade();
		};
		optionsGroup.Add(closeButton);

	}

	/// <summary>
	/// Fades every element to 0 over 1 s, then destroys them.
	/// </summary>
	void OptionsThreeFade() {
		foreach(var elem in optionsGroup) {
			elem.alphaTo(1, 0, Easing.Linear.easeIn);
		}
		Invoke("OptionsThreeDestroy", 1);
	}
	
	void OptionsThreeDestroy() {
		foreach(var elem in optionsGroup) {
			elem.destroy();
		}
		optionsGroup.Clear();
	}
}
