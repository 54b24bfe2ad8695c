/*
 * Runs a level-select scene. The object that carries this component and its camera slides along z
 * between planet objects, and tapping an unlocked planet fades to black and loads a cut scene for
 * that level. Awake restores the last played planet from save data. Start builds the fade
 * overlays, the bottom scroll bar with 23 dot buttons and the top buttons, then jumps to that
 * planet and highlights it. A repeating Scroll call eases z toward scrollDest, which the dots,
 * mouse drags and web edge-hover change. The options and reset panels live in optionsGroup and
 * stop Time.timeScale while shown; static fields pass the chosen level to later scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectUI : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake to the active instance so other code can reach it statically.
	/// </summary>
	public static LevelSelectUI instance;
	
	/// <summary>
	/// The highlighted planet, swapped by SelectPlanets as the pointer hovers; its levelNumber
	/// decides which level loads.
	/// </summary>
	private PlanetSelect planetSelected;
	
	/// <summary>
	/// Scroll clamps both the current z and scrollDest into this range and maps it to scrollFactor.
	/// </summary>
	public float minHorizScroll;
	public float maxHorizScroll;
	
	private UIImage selectBarFg;
	
	/// <summary>
	/// 0 at minHorizScroll and 1 at maxHorizScroll; places the foreground bar image.
	/// </summary>
	private float scrollFactor;
	
	private GameObject fadeIn;
	private GameObject fadeInOptions;
	
	/// <summary>
	/// Statics survive scene loads, so later scenes read the chosen level from here.
	/// </summary>
	public static string selectedLevel = "";
	public static string selectedCutScene = "CutScene01";
	public static int levelNumberCurrent;
	
	/// <summary>
	/// 1-based index into PlanetSelect.planetSelectList; stays 1 when save data holds no level yet.
	/// </summary>
	public static int lastSelectedPlanet = 1;
	
	/// <summary>
	/// Set by FadeAudio once a level load begins; the options button ignores taps while it is true.
	/// </summary>
	public static bool finished = false;
	
	/// <summary>
	/// Slots 0 to 19 hold planet dots and 20 to 22 bonus nubs; slot i scrolls to planet i+1.
	/// </summary>
	private UIButton[] planetButtons = new UIButton[23];
	
	public bool optionsFade = false;
	
	/// <summary>
	/// Every sprite of the panel now shown, in creation order; only element 0 carries the fade-out
	/// completion handler.
	/// </summary>
	public List<UISprite> optionsGroup = new List<UISprite>();
	
	private bool inOptions = false;
	
	private int optionScreenNum = 1;
	
	private bool enableOptions = false;
	
	
	private UIButton menu1Button;
	private UIButton menu2Button;
	
	
	private UIButton muteButton01;	
	private UIButton muteButton02;
	
	private UIImage musicBg1;
	private UIImage musicBg2;
	
	private UIImage sfxBg1;
	private UIImage sfxBg2;
	
	/// <summary>
	/// When true, closing the first options panel opens the reset confirmation instead of resuming
	/// play.
	/// </summary>
	private bool levelResetConfirm = false;
	
	/// <summary>
	/// Set by the reset confirmation: true reopens the first options panel, false loads the menus
	/// scene.
	/// </summary>
	private bool returnToPrev = false;
	
	private float scrollDest;
	
	/// <summary>
	/// True from a press until release; Scroll then turns horizontal pointer motion into z
	/// movement.
	/// </summary>
	private bool mouseScroll = false;
	private float prevMouseX;
	
	private int prevOption = 1;
	
	/// <summary>
	/// Once true, SelectPlanets keeps the current highlight when the ray hits nothing or a
	/// non-planet.
	/// </summary>
	private bool disableMinifigHide;
	
	/// <summary>
	/// Screen point of the last press; moving more than 42 pixels from it turns the press into a
	/// drag.
	/// </summary>
	private Vector3 mousePosOrigin = Vector3.zero;
	private bool selectEnabled = true;
	
	/// <summary>
	/// Planet that was highlighted when the press began; a release loads a level only if it still
	/// matches.
	/// </summary>
	private int selectablePlanet = 1;
	
	/// <summary>
	/// Blocks LoadSelectedLevelStart from starting a second load while the fade is running.
	/// </summary>
	public static bool loading = false;
	
	/// <summary>
	/// Executed every time the scene becomes active
	/// </summary>
	private void Awake () {
		instance = this;
		
		Debug.Log(SaveHelper.GetLevelLastPlayed());
		// Save data reports 0 before any level is played; seed it with planet 1 so the index read
		// below is valid.
		if (SaveHelper.GetLevelLastPlayed() == 0)
		{
			SaveHelper.SetLevelLastPlayed(lastSelectedPlanet);
		}
		
		
		lastSelectedPlanet = SaveHelper.GetLevelLastPlayed();
		
		
		
		// The platform must be known before Start picks button offsets and sprite sizes.
		UIHelper.SetCurrentPlatform();
		
		if (UIHelper.platform == UIHelper.PlatformScales.Web)
		{
			GetComponentInChildren<Light>().intensity = 0.65f;
		}
		else
		{
			GetComponentInChildren<Light>().intensity = 0.65f;
		}
	}
	
	/// <summary>
	/// Executed only before the first frame update
	/// </summary>
	private void Start () {
		
		// Reset because the static can still be true from the last visit to this scene.
		finished = false;
		
		Instantiate(Resources.Load("SelectionBoxNew"));		
		

		
		// Black overlay stretched 100 times on x; it fades out after start and fades back in
		// before each scene change.
		fadeIn = (GameObject)Instantiate(Resources.Load("BlackOut"));		
		fadeIn.transform.position = new Vector3(-2, 0, 0);
		fadeIn.transform.localScale = new Vector3(fadeIn.transform.localScale.x * 100, fadeIn.transform.localScale.y, fadeIn.transform.localScale.z);
		
		// Grey overlay behind the options panels; it starts fading out at once, so it stays hidden
		// until OptionsScreen fades it in.
		fadeInOptions = (GameObject)Instantiate(Resources.Load("GreyOut"));		
		fadeInOptions.transform.position = new Vector3(-2, 0, 0);
		fadeInOptions.transform.localScale = new Vector3(fadeInOptions.transform.localScale.x * 100, fadeInOptions.transform.localScale.y, fadeInOptions.transform.localScale.z);
		fadeInOptions.GetComponent<GreyFade>().StartFadeOutObj();
		
		// The scene is revealed 0.3 s after start.
		Invoke("FadeInStart", 0.3f);
		
		AudioHelper.SetUp();
		
		AudioHelper.PlayMusic(4, true);
		
		scrollDest = transform.position.z;
		
		//Draw buttons
		OptionsScreensUI.optionsScreensUI.DrawBordersCheat();
		// Top buttons are created here; UpdateButtons below builds the bar dots.
		DrawButtonsInLevel();
		
		UIHelper.CreateImage("planet-select-bar-bg.png", 0, 10, UIHelper.Align.Bottom);		
		// Drawn one layer above the background (9 against 10); Scroll moves it horizontally to
		// show the position.
		selectBarFg = UIHelper.CreateImage("planet-select-bar-fg.png", 0, 9, UIHelper.Align.Bottom);
		
		UpdateButtons();	
		
		//scroll
		InvokeRepeating("Scroll", 0.03f, 0.03f);
		// Jumps instead of easing, so the scene opens on the last played planet.
		WarpToPlanet(LevelSelectUI.lastSelectedPlanet);
		
		
		// Seeded so that a first release over this planet counts as a click.
		selectablePlanet = LevelSelectUI.lastSelectedPlanet;
		
		PlanetSelect.planetSelectList[LevelSelectUI.lastSelectedPlanet].Highlight();
		
		// Recorded as selected so SelectPlanets treats hovering over it as no change.
		planetSelected = PlanetSelect.planetSelectList[LevelSelectUI.lastSelectedPlanet];
		
	}
	
	private void FadeInStart()
	{
		fadeIn.GetComponent<GreyFade>().StartFadeOutObj();
	}
	
	private void FadeOutStart()
	{
		fadeIn.GetComponent<GreyFade>().StartFadeInObj();
	}
	
	/// <summary>
	/// Destroys and recreates all 23 dots. The current planet gets sprite 03, locked ones 01 and
	/// unlocked ones 02; bonus nubs use their own set. Dots sit 23.8 apart from x -263: i=9 gives
	/// -263 + (int)214.2 = -49.
	/// </summary>
	public void UpdateButtons()
	{
		Debug.Log("UpdatingButtons - " + LevelSelectUI.lastSelectedPlanet);
		
		foreach(UIButton planetButton in planetButtons)
		{
			if(planetButton != null)
			{
				planetButton.destroy();
			}
		}
		
		// A dot is locked when its index reaches the unlocked count: with 3 levels unlocked, i 0
		// to 2 are open and i=3 (planet 4) is locked.
		for (int i = 0; i < 20; i++)
		{	
			if(lastSelectedPlanet == i + 1)
			{
				UIButton newPlanetButton = UIHelper.CreateButton("planet-select-bar-dot-03.png", "planet-select-bar-dot-03.png", -263 + (int)(23.8f * i), 12, UIHelper.Align.Bottom);
				planetButtons[i] = newPlanetButton;
			}			
			else if(i >=  SaveHelper.GetLevelsUnlocked())
			{
				UIButton newPlanetButton = UIHelper.CreateButton("planet-select-bar-dot-01.png", "planet-select-bar-dot-01.png", -263 + (int)(23.8f * i), 12, UIHelper.Align.Bottom);
				planetButtons[i] = newPlanetButton;
			}
			else
			{
				UIButton newPlanetButton = UIHelper.CreateButton("planet-select-bar-dot-02.png", "planet-select-bar-dot-02.png", -263 + (int)(23.8f * i), 12, UIHelper.Align.Bottom);
				planetButtons[i] = newPlanetButton;
			}
		}	
		
		// Bonus nubs continue the same spacing one unit lower: i=20 gives -263 + 476 = 213 at y
		// 10.
		for (int i = 20; i < 23; i++)
		{	
			if(lastSelectedPlanet == i + 1)
			{
				UIButton newPlanetButton = UIHelper.CreateButton("level-select-bonus-nub-01.png", "level-select-bonus-nub-01.png", -263 + (int)(23.8f * i), 10, UIHelper.Align.Bottom);
				planetButtons[i] = newPlanetButton;
			}	
			else if(i >=  SaveHelper.GetLevelsUnlocked())
			{
				UIButton newPlanetButton = UIHelper.CreateButton("level-select-bonus-nub-03.png", "level-select-bonus-nub-03.png", -263 + (int)(23.8f * i), 10, UIHelper.Align.Bottom);
				planetButtons[i] = newPlanetButton;
			}
			else
			{
				UIButton newPlanetButton = UIHelper.CreateButton("level-select-bonus-nub-02.png", "level-select-bonus-nub-02.png", -263 + (int)(23.8f * i), 10, UIHelper.Align.Bottom);
				planetButtons[i] = newPlanetButton;
			}
		}
		
		// Each handler binds to the freshly made button, so every rebuild attaches them again.
		// Locked dots still scroll the view; only SelectPlanets checks the unlocked flag.
		planetButtons[0].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(1);
			
			UpdateButtons();
		};
		
		planetButtons[1].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(2);
			
			UpdateButtons();
		};
		
		planetButtons[2].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(3);
			
			UpdateButtons();
		};
		
		planetButtons[3].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(4);
			
			UpdateButtons();
		};
		
		planetButtons[4].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(5);
			
			UpdateButtons();
		};
		
		planetButtons[5].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(6);
			
			UpdateButtons();
		};
		
		planetButtons[6].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(7);
			
			UpdateButtons();
		};
		
		planetButtons[7].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(8);
			
			UpdateButtons();
		};
		
		planetButtons[8].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(9);
			
			UpdateButtons();
		};
		
		planetButtons[9].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(10);
			
			UpdateButtons();
		};
		
		planetButtons[10].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(11);
			
			UpdateButtons();
		};
		
		planetButtons[11].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(12);
			
			UpdateButtons();
		};
		
		planetButtons[12].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(13);
			
			UpdateButtons();
		};
		
		planetButtons[13].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(14);
			
			UpdateButtons();
		};
		
		planetButtons[14].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(15);
			
			UpdateButtons();
		};
		
		
		planetButtons[15].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(16);
			
			UpdateButtons();
		};
		
		planetButtons[16].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(17);
			
			UpdateButtons();
		};
		
		planetButtons[17].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(18);
			
			UpdateButtons();
		};
		
		planetButtons[18].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(19);
			
			UpdateButtons();
		};
		
		planetButtons[19].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(20);
			
			UpdateButtons();
		};
		
		planetButtons[20].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(21);
			
			UpdateButtons();
		};
		
		planetButtons[21].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(22);
			
			UpdateButtons();
		};
		
		planetButtons[22].onTouchUpInside += delegate (UIButton sender) {
			ScrollToPlanet(23);
			
			UpdateButtons();
		};
	}
	
	/// <summary>
	/// Offsets depend on the platform. Other platforms keep (1,1) for every slot, and iPad and
	/// iPhone give the second right slot (-100,-100).
	/// </summary>
	public void DrawButtonsInLevel()
	{
		Vector2 buttonSizeRight = Vector2.one;
		Vector2 buttonSizeRight2 = Vector2.one;
		
		Vector2 buttonSizeLeft = Vector2.one;
		
		if (UIHelper.platform == UIHelper.PlatformScales.Web)
		{
			buttonSizeLeft = new Vector2(30, 30);
			
			buttonSizeRight = new Vector2(15, 65);
			buttonSizeRight2 = new Vector2(60, 20);
		}
		else if (UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone)
		{
			buttonSizeLeft = new Vector2(30, 30);
			
			buttonSizeRight = new Vector2(30, 30);
			buttonSizeRight2 = new Vector2(-100, -100);
		}
		
		
		//Unlock button
		UIButton unlockButton;
		
		//two sprite hack
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone)
		{
			unlockButton = UIHelper.CreateButton("unlock-01-large.png", "unlock-02-large.png", (int)buttonSizeLeft.x, (int)buttonSizeLeft.y, UIHelper.Align.TopLeft);
		}
		else
		{
			unlockButton = UIHelper.CreateButton("unlock-01.png", "unlock-02.png", (int)buttonSizeLeft.x, (int)buttonSizeLeft.y, UIHelper.Align.TopLeft);
		}
		
		
		// The 0.8 s delay covers the black fade-in before the cheat screen loads.
		unlockButton.onTouchUpInside+= delegate (UIButton sender) {
			fadeIn.GetComponent<GreyFade>().StartFadeInObj();
			
			Invoke("LoadCheatScreen",0.8f);
		};
		
		
		//Mute buttons
		muteButton01 = UIHelper.CreateButton("mute-01.png", "mute-02.png", (int)buttonSizeRight2.x, (int)buttonSizeRight2.y, UIHelper.Align.TopRight);
		// muteButton01 is visible while sound plays and mutes both channels; muteButton02 is
		// visible while muted and resumes both. The two swap so that exactly one shows.
		muteButton02 = UIHelper.CreateButton("mute-03.png", "mute-04.png", (int)buttonSizeRight2.x, (int)buttonSizeRight2.y, UIHelper.Align.TopRight);
		
		muteButton01.onTouchUpInside += delegate (UIButton sender) {
			//Fire event handler
			Debug.Log("Muting");
			AudioHelper.MuteSfx();
			AudioHelper.MuteMusic();
			
			muteButton01.hidden = true;
			muteButton02.hidden = false;
			
			// The background images belong to optionsGroup, so they are updated only while that
			// panel is up.
			if (inOptions)
			{
				musicBg1.hidden = false;
				musicBg2.hidden = true;
			
				sfxBg1.hidden = false;
				sfxBg2.hidden = true;
			}
			
		};
		
		
		muteButton02.onTouchUpInside += delegate (UIButton sender) {
			//Fire event handler
			Debug.Log("Resuming");
			AudioHelper.ResumeSfx();
			AudioHelper.ResumeMusic();
			
			muteButton01.hidden = false;
			muteButton02.hidden = true;
			
			if (inOptions)
			{
				musicBg1.hidden = true;
				musicBg2.hidden = false;
			
				sfxBg1.hidden = true;
				sfxBg2.hidden = false;
			}
			
		};
		
		
		
		// Reads as muted only when both channels are muted; one muted channel still shows the mute
		// button.
		if(AudioHelper.musicMute && AudioHelper.sfxMute)
		{
			muteButton01.hidden = true;
			muteButton02.hidden = false;
		}
		else
		{
			muteButton01.hidden = false;
			muteButton02.hidden = true;
		}
		
		
		//two sprite hack
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone)
		{
			// Both buttons share one slot; the handlers toggle hidden so that only one shows.
			menu2Button = UIHelper.CreateButton("play-01-large.png", "play-02-large.png", (int)buttonSizeRight.x, (int)buttonSizeRight.y, UIHelper.Align.TopRight);
			menu1Button = UIHelper.CreateButton("options-01-large.png", "options-02-large.png", (int)buttonSizeRight.x, (int)buttonSizeRight.y, UIHelper.Align.TopRight);
		}
		else
		{
			menu2Button = UIHelper.CreateButton("play-01.png", "play-02.png", (int)buttonSizeRight.x, (int)buttonSizeRight.y, UIHelper.Align.TopRight);
			menu1Button = UIHelper.CreateButton("options-01.png", "options-02.png", (int)buttonSizeRight.x, (int)buttonSizeRight.y, UIHelper.Align.TopRight);
		}
		
		
		//Options Menu Button
		menu1Button.onTouchUpInside += delegate (UIButton sender) {
			// Ignored once a level load has begun.
			if(!finished)
			{
				// The pause waits 0.5 s, the length of the panel fade-in.
				Invoke("PauseMenu", 0.5f);
				
				menu1Button.hidden = true;
				menu2Button.hidden = false;
				
				OptionsScreen();
			}
		};
		
		//Cancel Menu Button
		menu2Button.onTouchUpInside += delegate (UIButton sender) {
			//Unpause menus
			CancelInvoke("PauseMenu");
			
			// Undoes a pause that already happened; the pending one is cancelled above.
			Time.timeScale = 1;
			
			
			menu1Button.hidden = false;
			menu2Button.hidden = true;
			
			// Cleared so OptionsScreenFade also hides the grey overlay and OptionsDestroy resumes
			// time.
			levelResetConfirm = false;
			OptionsScreenFade();
			
			enableOptions = false;
		};
		
		menu1Button.hidden = false;
		menu2Button.hidden = true;
	}
	
	private void PauseMenu()
	{
		// With time stopped, SelectPlanets and ScrollToPlanet return early and Scroll's lerp
		// weight is 0.
		Time.timeScale = 0;
	}
	
	private void UnpauseMenu()
	{
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Builds the first options panel into optionsGroup with the background as element 0. It has
	/// music and sfx toggles, main menu, reset and close.
	/// </summary>
	private void OptionsScreen()
	{
		levelResetConfirm = false;
		
		fadeInOptions.GetComponent<GreyFade>().StartFadeInObj();
		
		optionScreenNum = 1;
		inOptions = true;
		
		optionsGroup.Add(UIHelper.CreateImageCenter("options-bg-3.png"));
		
		sfxBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -65, 0);
		sfxBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -65, 0);
		
		optionsGroup.Add(sfxBg1);
		optionsGroup.Add(sfxBg2);		
		
		// The 01 image shows when the channel is muted and the 02 image when it plays; exactly one
		// is visible.
		sfxBg1.hidden = !AudioHelper.sfxMute;
		sfxBg2.hidden = AudioHelper.sfxMute;
		
		Debug.Log("Options Start");
		
		
		musicBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -190, 0);
		musicBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -190, 0);
		
		optionsGroup.Add(musicBg1);
		optionsGroup.Add(musicBg2);
		
		musicBg1.hidden = !AudioHelper.musicMute;
		musicBg2.hidden = AudioHelper.musicMute;	
		
		Debug.Log("Music Toggle");
		
		//Music Toggle
		UIButton button1 = UIHelper.CreateButtonCenter("op-button-audio-07.png", "op-button-audio-06.png", -192, 0);
	
		// Toggles music only, then re-syncs the top mute pair, since that pair reflects both
		// channels together.
		button1.onTouchUpInside += delegate (UIButton sender) {
			if(AudioHelper.musicMute)
			{
				AudioHelper.ResumeMusic();
			}
			else
			{
				AudioHelper.MuteMusic();
			}
			
			musicBg1.hidden = !AudioHelper.musicMute;
			musicBg2.hidden = AudioHelper.musicMute;	
			
			if(AudioHelper.musicMute && AudioHelper.sfxMute)
			{
				muteButton01.hidden = true;
				muteButton02.hidden = false;
			}
			else
			{
				muteButton01.hidden = false;
				muteButton02.hidden = true;
			}
		};
		
		optionsGroup.Add(button1);
		
		
		//Sound FX Toggle
		UIButton button2 = UIHelper.CreateButtonCenter("op-button-audio-08.png", "op-button-audio-05.png", -67, 0);
		
		// Same as the music toggle, for sound effects.
		button2.onTouchUpInside += delegate (UIButton sender) {
			if(AudioHelper.sfxMute)
			{
				AudioHelper.ResumeSfx();
			}
			else
			{
				AudioHelper.MuteSfx();
			}
			
			sfxBg1.hidden = !AudioHelper.sfxMute;
			sfxBg2.hidden = AudioHelper.sfxMute;
			
			if(AudioHelper.musicMute && AudioHelper.sfxMute)
			{
				muteButton01.hidden = true;
				muteButton02.hidden = false;
			}
			else
			{
				muteButton01.hidden = false;
				muteButton02.hidden = true;
			}
		};
		
		optionsGroup.Add(button2);
		
		
		//Main menu
		UIButton button3 = UIHelper.CreateButtonCenter("Button-Faction-Select-1.png", "Button-Faction-Select-2.png", 65, 0);
	
		// OptionsDestroy, run when the fade ends, sets Time.timeScale back to 1. Invoke counts
		// scaled time, so the 0.8 s load waits on that.
		button3.onTouchUpInside += delegate (UIButton sender) {
			CancelInvoke("PauseMenu");
			
			menu1Button.hidden = false;
			menu2Button.hidden = true;
			
			OptionsScreenFade();
			
			Invoke("BackToTitle", 0.8f);
		};
		
		optionsGroup.Add(button3);
		
		
		//Reset Game
		UIButton button4 = UIHelper.CreateButtonCenter("op-button-return-01.png", "op-button-return-04.png", 190, 0);
	
		// Keeps the grey overlay and moves to the confirmation panel once this one has faded.
		button4.onTouchUpInside += delegate (UIButton sender) {
			levelResetConfirm = true;
			OptionsScreenFade();
		};
		
		optionsGroup.Add(button4);
		
		//Close
		UIButton closeButton;
		
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone)
		{
			closeButton = UIHelper.CreateButtonCenter("close-01-large.png", "close-02-large.png", 295, -84);
		}
		else
		{
			closeButton = UIHelper.CreateButtonCenter("close-01.png", "close-02.png", 285, -82);
		}	
	
		closeButton.onTouchUpInside += delegate (UIButton sender) {
			CancelInvoke("PauseMenu");
			
			menu1Button.hidden = false;
			menu2Button.hidden = true;
			
			OptionsScreenFade();
		};
		
		optionsGroup.Add(closeButton);
		
		
		// Every element fades from 0 to 1 over 0.5 s.
		foreach(UISprite currentOption in optionsGroup)
		{
			currentOption.alphaFromTo(0.5f, 0, 1);
		}
		
		Invoke("InOptions", 1);
		
	}
	
	private void LoadCheatScreen()
	{
		Application.LoadLevel("CheatScreen");
	}
	
	private void BackToTitle()
	{
		Application.LoadLevel("menus");
	}
	
	private void InOptions()
	{
		inOptions = true;
	}
	
	/// <summary>
	/// Fades all elements to 0 over 0.5 s. Only the first gets OptionsDestroy as its completion, so
	/// teardown runs once and not once per sprite. The grey overlay stays when going on to reset
	/// confirmation.
	/// </summary>
	private void OptionsScreenFade()
	{
		if(!levelResetConfirm)
		{
			fadeInOptions.GetComponent<GreyFade>().StartFadeOutObj();
		}
		
		bool firstOption = false;
		
		foreach(UISprite currentOption in optionsGroup)
		{
			if(!firstOption)
			{
				currentOption.alphaTo(0.5f, 0).onComplete = OptionsDestroy;
			}
			else
			{
				currentOption.alphaTo(0.5f, 0);
			}
			
			firstOption = true;
		}
		
		Debug.Log("InvokingOptionsScreenDestroy");
	}
	
	/// <summary>
	/// Destroys every sprite and clears the list so the next panel starts empty. It then opens the
	/// confirmation or resumes time.
	/// </summary>
	public void OptionsDestroy()
	{
		Debug.Log("Destroy");
		
		inOptions = false;	
		
		foreach(UISprite currentOption in optionsGroup)
		{
			currentOption.destroy();
		}
		
		optionsGroup.Clear();
		
		optionsFade = false;
		
		if(levelResetConfirm)
		{
			Debug.Log("Load Reset Confirm");
			OptionsTwoScreen();
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Pauses at once and rebuilds optionsGroup with the background again first, so it receives the
	/// completion handler.
	/// </summary>
	private void OptionsTwoScreen()
	{
		Debug.Log("Hey 1");
		
		Time.timeScale = 0;
		
		inOptions = true;
		
		optionScreenNum = 2;
		
		returnToPrev = false;
		
		optionsGroup.Add(UIHelper.CreateImageCenter("options-bg-2.png"));
		optionsGroup.Add(UIHelper.CreateImageCenter("op-button-return-03.png", 0, -60));
		optionsGroup.Add(UIHelper.CreateImageCenter("op-q-mark-01.png", 0, -150));
		
		//Reset Game
		UIButton button1 = UIHelper.CreateButtonCenter("op-button-no-01.png", "op-button-no-03.png", -65, 60);
	
		// "No" returns to the first options panel after the fade.
		button1.onTouchUpInside += delegate (UIButton sender) {
			returnToPrev = true;
			
			OptionsTwoFade();
		};
		
		optionsGroup.Add(button1);
		
		
		//Cancel Game
		UIButton button2 = UIHelper.CreateButtonCenter("op-button-yes-01.png", "op-button-yes-03.png", 65, 60);
		
		// "Yes" deletes the save data immediately, while the 1 s fade runs; the menus scene loads
		// afterward.
		button2.onTouchUpInside += delegate (UIButton sender) {
			returnToPrev = false;
			
			OptionsTwoFade();
			
			SaveHelper.DeleteSaveData();
		};
		
		optionsGroup.Add(button2);
		
		
		foreach(UISprite currentOption in optionsGroup)
		{
			currentOption.alphaFromTo(0.5f, 0, 1);
		}
	}
	
	/// <summary>
	/// Same single-completion pattern as OptionsScreenFade, over 1 s.
	/// </summary>
	private void OptionsTwoFade()
	{
		bool firstOption = false;
		
		foreach(UISprite currentOption in optionsGroup)
		{
			if(!firstOption)
			{
				currentOption.alphaTo(1, 0).onComplete = OptionsTwoDestroy;
			}
			else
			{
				currentOption.alphaTo(1, 0);
			}
			
			firstOption = true;
		}
	}
	
	private void OptionsTwoDestroy()
	{
		foreach(UISprite currentOption in optionsGroup)
		{
			currentOption.destroy();
		}

		optionsGroup.Clear();
		
		if(!returnToPrev)
		{
			// Time.timeScale persists across scene loads, so it is restored before leaving.
			Time.timeScale = 1;
			Application.LoadLevel("menus");
		}
		else
		{
			OptionsScreen();
		}
	}
	
	/// <summary>
	/// Sets only the target; Scroll eases toward it. Ignored while paused.
	/// </summary>
	private void ScrollToPlanet(int planetNum)
	{
		if(Time.timeScale == 0)
		{
			return;
		}
		
		scrollDest = PlanetSelect.planetSelectList[planetNum].transform.position.z;
	}
	
	private void WarpToPlanet(int planetNum)
	{
		Debug.Log("-- WarpPlanet - ScrollDest : " + scrollDest);
		Debug.Log("-- WarpPlanet - planetNum : " + planetNum);
		Debug.Log("-- WarpPlanet - lastSelect : " + lastSelectedPlanet);
		Debug.Log("-- WarpPlanet - planetList : " + PlanetSelect.planetSelectList[planetNum].ToString());
		
		// Setting both the target and the position leaves nothing for Scroll to ease.
		scrollDest = PlanetSelect.planetSelectList[planetNum].transform.position.z;
		transform.position = new Vector3(transform.position.x, transform.position.y, PlanetSelect.planetSelectList[planetNum].transform.position.z);
	}
	
	/// <summary>
	/// Runs every 0.03 s. While dragging, each pixel of pointer motion moves the target 0.02 in z:
	/// moving right by 50 px gives (x-50 - x) * -0.02 = +1.
	/// </summary>
	private void Scroll()
	{
		if(mouseScroll)
		{
			scrollDest -= (prevMouseX - Input.mousePosition.x) * 0.02f;
			prevMouseX = Input.mousePosition.x;
		}
		
		// Moves a fraction deltaTime*3 of the remaining gap per tick; at deltaTime 0.0167 that is
		// 5%, so motion slows as it nears the target.
		float newZ = Mathf.Lerp(transform.position.z, scrollDest, Time.deltaTime * 3);
		
		newZ = Mathf.Clamp(newZ, minHorizScroll, maxHorizScroll);
		
		scrollDest = Mathf.Clamp(scrollDest, minHorizScroll, maxHorizScroll);
		
		// Divides by the range, so maxHorizScroll must differ from minHorizScroll.
		scrollFactor = ((newZ - minHorizScroll) / (maxHorizScroll - minHorizScroll));
		
		transform.position = new Vector3(transform.position.x, transform.position.y, newZ);
		
		// Bar x = 216 - 432*factor: 216 at the minimum, 0 halfway and -216 at the maximum.
		UIHelper.PositionRelative(selectBarFg, UIHelper.Align.Bottom, (int)(216 - (432 * scrollFactor)), 9);
	}
	
	private void Update () {
		// On web, holding the pointer near either edge (ray origin more than 5.8 from the object
		// in z) shifts the target 0.1 per frame.
		if(UIHelper.platform == UIHelper.PlatformScales.Web)
		{
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			
			if(ray.origin.z - transform.position.z < -5.8)
			{
				scrollDest -= 0.1f;
			}
			else if(ray.origin.z - transform.position.z > 5.8)
			{
				scrollDest += 0.1f;
			}
		}
		
		
		// On a press, SelectPlanets runs for its highlight side effects; in both branches the
		// press starts a drag from this point.
		if (Input.GetMouseButtonDown(0) && !SelectPlanets())
		{
			selectEnabled = true;
			
			mousePosOrigin = Input.mousePosition;
			
			mouseScroll = true;
			prevMouseX = Input.mousePosition.x;
		}
		else if(Input.GetMouseButtonDown(0))
		{
			selectEnabled = true;
			
			mousePosOrigin = Input.mousePosition;
			
			mouseScroll = true;
			prevMouseX = Input.mousePosition.x;
		}
			
		// A 42-pixel move marks the press as a drag, so releasing it will not load a level.
		if(Vector3.Distance(mousePosOrigin, Input.mousePosition) > 4 * 10.5f)
		{
			selectEnabled = false;
		}
		
		// Between presses, hover highlighting follows the pointer every frame and selectablePlanet
		// follows it.
		if(!mouseScroll)
		{
			disableMinifigHide = true;
			SelectPlanets();
			
			selectablePlanet = planetSelected.levelNumber;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			// A level loads only if the press was not dragged, the pointer is still over an
			// unlocked planet and that planet matches the one at press time.
			if (selectEnabled && SelectPlanets() && selectablePlanet == planetSelected.levelNumber)
			{		
				AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.MouseClick);
				
				LoadSelectedLevelStart();
			}
			
			selectablePlanet = planetSelected.levelNumber;
			
			mouseScroll = false;
		}
	}
	
	/// <summary>
	/// Fades to black, fades music every 1/30 s and loads after 1 s.
	/// </summary>
	private void LoadSelectedLevelStart()
	{
		if(loading)
		{
			return;
		}
		
		loading = true;
		
		fadeIn.GetComponent<GreyFade>().StartFadeInObj();
		
		InvokeRepeating("FadeAudio", 0.0333f, 0.0333f);
		
		Invoke("LoadSelectedLevelComplete",1);
	}
	
	#region Audio
	private void FadeAudio()
	{
		finished = true;
		
		// 0.0333 * 3 / 2.5 is about 0.04 per call, roughly 30 calls before the load fires.
		AudioHelper.FadeMusic(0.0333f * 3f / 2.5f);
	}
	#endregion
	
	/// <summary>
	/// Builds the name from faction and a two-digit number: level 3 gives faction+"03Tut", level 12
	/// gives faction+"12". It then loads the cut scene for that level's band, not the level itself.
	/// </summary>
	private void LoadSelectedLevelComplete()
	{
		loading = false;
		
		levelNumberCurrent = planetSelected.levelNumber;
		
		if(planetSelected.levelNumber > 9)
		{
			selectedLevel = InputHelper.inputFaction.ToString() + planetSelected.levelNumber;
		}
		else
		{
			selectedLevel = InputHelper.inputFaction.ToString() + "0" + planetSelected.levelNumber;
		}

		
		if(planetSelected.levelNumber <= 5)
		{
			selectedLevel += "Tut";
		}
		
		levelNumberCurrent = planetSelected.levelNumber;
		
		Application.LoadLevel(GetCutScene(levelNumberCurrent));
	}
	
	/// <summary>
	/// Raycasts from the main camera and returns true only over an unlocked PlanetSelect, which
	/// becomes the highlighted planet. Over a locked planet it clears the hover flag but keeps the
	/// highlight. It returns false while paused.
	/// </summary>
	private bool SelectPlanets()
	{
		if(Time.timeScale == 0)
		{
			return false;
		}
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit))
		{	
			
			if (hit.collider.gameObject.GetComponent<PlanetSelect>())
			{
				if(hit.collider.gameObject.GetComponent<PlanetSelect>().unlocked)
				{
					CursorUI.ShowFrame();
					// PlanetStatusUI entries are indexed by levelNumber, the same key used for
					// planetSelectList.
					PlanetStatusUI.planetStatusUI[hit.collider.gameObject.GetComponent<PlanetSelect>().levelNumber].hovering = true;
					
					if (planetSelected == hit.collider.gameObject.GetComponent<PlanetSelect>())
					{	
						return true;
					}
					
					if (planetSelected)
					{
						planetSelected.Unhighlight();
						planetSelected = null;
					}
					
					planetSelected = hit.collider.gameObject.GetComponent<PlanetSelect>();
					planetSelected.Highlight();
					
					
					return true;
				}
				else
				{
					if(planetSelected)
					{
						PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
					}
					
					return false;
				}

			}
			else
			{
				
				// Clears the highlight when the ray hits something else, unless hiding has been
				// turned off.
				if (planetSelected && !disableMinifigHide)
				{
					planetSelected.Unhighlight();
					
					PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
					
					planetSelected = 	null;
				}
				
				return false;
			}
		}	
		else
		{
			if (planetSelected && !disableMinifigHide)
			{
				planetSelected.Unhighlight();
				PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
				
				planetSelected = null;
				
				return false;
			}
		}
		
		// Reached only when the ray hits nothing and no highlight was cleared above.
		if(planetSelected)
		{
			PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
		}
		
		return false;
	}	
	
	/// <summary>
	/// Advances levelNumberCurrent through GetNextLevel, stores the next name and returns the cut
	/// scene for the new number. After level 10 the number becomes 11, so the result is CutScene02.
	/// </summary>
	public static string GetNextCutScene()
	{
		selectedLevel = GetNextLevel();
		
		if(levelNumberCurrent <= 5)
		{
			selectedLevel += "Tut";
		}
		
		if(levelNumberCurrent <= 10)
		{
			return InputHelper.inputFaction.ToString() + "CutScene01";
		}
		else if(levelNumberCurrent > 10 && levelNumberCurrent <= 20)
		{
			return InputHelper.inputFaction.ToString() + "CutScene02";
		}
		else if(levelNumberCurrent > 20)
		{
			return InputHelper.inputFaction.ToString() + "CutScene03";
		}
		else
		{
			return "";
		}
	}
	
	/// <summary>
	/// Bands: levels up to 10 use CutScene01, 11 to 20 use CutScene02 and above 20 use CutScene03,
	/// each prefixed with the faction.
	/// </summary>
	public static string GetCutScene(int levelNumber)
	{
		if(levelNumber <= 10)
		{
			return InputHelper.inputFaction.ToString() + "CutScene01";
		}
		else if(levelNumber > 10 && levelNumber <= 20)
		{
			return InputHelper.inputFaction.ToString() + "CutScene02";
		}
		else if(levelNumber > 20)
		{
			return InputHelper.inputFaction.ToString() + "CutScene03";
		}
		else
		{
			return "";
		}
	}
	
	/// <summary>
	/// Increments the shared static on every call. Numbers below 10 are zero-padded: 9 gives
	/// faction+"09" and 10 gives faction+"10".
	/// </summary>
	public static string GetNextLevel()
	{		
		levelNumberCurrent ++;
		
		if(levelNumberCurrent < 10)
		{
			return "" + InputHelper.inputFaction.ToString() + "0" + levelNumberCurrent.ToString();
		}
		else
		{
			return "" + InputHelper.inputFaction.ToString() + levelNumberCurrent.ToString();
		}
	}
}
