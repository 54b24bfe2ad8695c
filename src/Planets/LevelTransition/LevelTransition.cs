/*
 * Runs an automatic planet-to-planet transition. Start builds the fade overlays, the bottom
 * progress bar and the corner buttons. It then warps the rig to transitionFromPlanetNumber,
 * scrolls toward transitionToPlanetNumber after 3 s, and at 6 s fades out and loads a cut scene.
 * Movement always goes through scrollDest: ScrollToPlanet, WarpToPlanet and Update set it, and
 * Scroll, repeated every 0.03 s, eases transform z toward it. Both options screens share the
 * optionsGroup sprite list, and fading a screen out fires one destroy callback that decides what
 * comes next. Static fields carry planet numbers and level names across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles logic for the transition screen between levels
/// </summary>
public class LevelTransition : MonoBehaviour {
	
	/// <summary>
	/// Slots 0–19 hold the main-level dots and 20–22 the bonus nubs; UpdateButtons destroys and
	/// refills every slot on each call.
	/// </summary>
	private UIButton[] planetButtons = new UIButton[23];
	private PlanetSelect planetSelected; // Planet Selected
	/// <summary>
	/// Static so a previous scene can set both planet numbers before this one loads; they index
	/// PlanetSelect.planetSelectList.
	/// </summary>
	public static int transitionFromPlanetNumber = 10;
	public static int transitionToPlanetNumber = 11;
	/// <summary>
	/// One-based: UpdateButtons marks dot i as selected when this equals i+1.
	/// </summary>
	public static int lastSelectedPlanet = 1;
	public static int levelNumberCurrent;
	
	public static string selectedLevel = string.Empty;
	public static string selectedCutScene = "CutScene01";
	
	public static LevelTransition instance;
	
	//-- limits of the scroll
	public float minHorizScroll; 
	public float maxHorizScroll;	
	
	void Awake(){
		instance = this;	
		Debug.Log(SaveHelper.GetLevelLastPlayed());
		// A stored value of 0 counts as never played, so the current default is saved first and
		// then read back.
		if(SaveHelper.GetLevelLastPlayed() == 0){
			SaveHelper.SetLevelLastPlayed(lastSelectedPlanet);	
		}
		lastSelectedPlanet = SaveHelper.GetLevelLastPlayed();
		
		UIHelper.SetCurrentPlatform();
		
		if(UIHelper.platform == UIHelper.PlatformScales.Web){
			GetComponentInChildren<Light>().intensity = 0.65f;
		}else{
			GetComponentInChildren<Light>().intensity = 0.65f;
		}
		
	}
	
	
	void Start(){
		finished = false;

		Instantiate(Resources.Load("SelectionBoxNew") as GameObject);
		
		// The black overlay starts covering the scene; FadeInStart fades it away 0.3 s later.
		fadeIn = Instantiate(Resources.Load("BlackOut")) as GameObject;
		fadeIn.transform.position = new Vector3(-2f,0.0f,0.0f);
		fadeIn.transform.localScale = new Vector3(fadeIn.transform.localScale.x *100,fadeIn.transform.localScale.y,fadeIn.transform.localScale.z);
		
		fadeInOptions = Instantiate(Resources.Load("GreyOut")) as GameObject;
		fadeInOptions.transform.position = new Vector3(-2f,0.0f,0.0f);
		fadeInOptions.transform.localScale = new Vector3(fadeInOptions.transform.localScale.x *100,fadeInOptions.transform.localScale.y,fadeInOptions.transform.localScale.z);
		// The grey options overlay is faded out at once so it stays hidden until OptionsScreen
		// fades it back in.
		fadeInOptions.GetComponent<GreyFade>().StartFadeOutObj();
		

		
		Invoke("FadeInStart",0.3f);
		
		AudioHelper.SetUp();
		AudioHelper.PlayMusic(4,true);
		// Starting the destination at the current z keeps the first Scroll ticks from moving the
		// rig before the warp below.
		scrollDest = transform.position.z;
		
		OptionsScreensUI.optionsScreensUI.DrawBordersCheat();
		DrawButtonsInLevel();
		
		UIHelper.CreateImage("planet-select-bar-bg.png",0,10,UIHelper.Align.Bottom);
		selectBarFg = UIHelper.CreateImage("planet-select-bar-fg.png",0,9,UIHelper.Align.Bottom);
		
		// Order matters here: the dots are drawn, the repeating Scroll is started, and the rig is
		// warped with no visible scroll. The delayed scroll and the level load are queued last.
		// Invoke runs on scaled time, so an open, paused options screen holds both back.
		UpdateButtons();
		InvokeRepeating("Scroll",.03f,.03f);
		WarpToPlanetAndHighlight(transitionFromPlanetNumber);
		Invoke("ScrollToPlanetTransition",3.0f);
		Invoke("LoadSelectedLevelStart",6.0f);
	}
	
	void ScrollToPlanetTransition(){
		PlanetSelect.planetSelectList[transitionFromPlanetNumber].Unhighlight();
		PlanetSelect.planetSelectList[transitionToPlanetNumber].Highlight();
		ScrollToPlanet(transitionToPlanetNumber);
		UpdateButtons();
	}
	
	/// <summary>
	/// Update all buttons
	/// </summary>
	public void UpdateButtons()
	{
		// Old dots are destroyed first so repeated calls do not stack buttons.
		Debug.Log("UpdatingButtons - " + lastSelectedPlanet);
		foreach(UIButton button in planetButtons)
			if(button != null)
				button.destroy();
		
		//-- Lights for Bottom
		for(int i = 0; i < 20; i++)
		{
			// The selected check comes first, so the selected dot wins over the locked state. Dot
			// i counts as locked when i is at least the unlocked count; with 3 unlocked, indices
			// 0–2 are unlocked. The x offset is -263 + (int)(23.8*i); for i = 5 that is -263 + 119
			// = -144.
			if(lastSelectedPlanet == i+1){
				UIButton selectedDot = UIHelper.CreateButton("planet-select-bar-dot-03.png", "planet-select-bar-dot-03.png", -263 + (int)(23.8f*i), 12, UIHelper.Align.Bottom);
				planetButtons[i] = selectedDot;
			}
			else if(i >= SaveHelper.GetLevelsUnlocked()){
				UIButton lockedDot = UIHelper.CreateButton("planet-select-bar-dot-01.png", "planet-select-bar-dot-01.png", -263 + (int)(23.8f*i), 12, UIHelper.Align.Bottom);
				planetButtons[i] = lockedDot;
			}else{
				UIButton unlockedDot = UIHelper.CreateButton("planet-select-bar-dot-02.png", "planet-select-bar-dot-02.png", -263 + (int)(23.8f*i), 12, UIHelper.Align.Bottom);
				planetButtons[i] = unlockedDot;	
			}
		}
	
		//-- BonusLevels
		for(int i = 20; i < 23; i++)
		{
			// The bonus nubs carry on the same spacing (i = 20 gives -263 + 476 = 213), one unit
			// lower. Here nub-01 marks selected, nub-03 locked and nub-02 unlocked.
			if(lastSelectedPlanet == i+1){
				UIButton selectedDot = UIHelper.CreateButton("level-select-bonus-nub-01.png", "level-select-bonus-nub-01.png", -263 + (int)(23.8f*i), 10, UIHelper.Align.Bottom);
				planetButtons[i] = selectedDot;
			}
			else if(i >= SaveHelper.GetLevelsUnlocked()){
				UIButton lockedDot = UIHelper.CreateButton("level-select-bonus-nub-03.png", "level-select-bonus-nub-03.png", -263 + (int)(23.8f*i), 10, UIHelper.Align.Bottom);
				planetButtons[i] = lockedDot;
			}else{
				UIButton unlockedDot = UIHelper.CreateButton("level-select-bonus-nub-02.png", "level-select-bonus-nub-02.png", -263 + (int)(23.8f*i), 10, UIHelper.Align.Bottom);
				planetButtons[i] = unlockedDot;	
			}	
		}
	}
	
	
	public void DrawButtonsInLevel(){
		
		// op01 places the options/play pair, op02 the mute pair and op03 the unlock button.
		// Platforms other than Web, iPad and iPhone keep the (1,1) default.
		Vector2 op01 = Vector2.one;
		Vector2 op02 = Vector2.one;
		Vector2 op03 = Vector2.one;
		
		if(UIHelper.platform == UIHelper.PlatformScales.Web){	
			op03 = new Vector2(30,30);
			op01 = new Vector2(15,65);
			op02 = new Vector2(60,20);
		}else if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone){
			op03 = new Vector2(30,30);
			op01 = new Vector2(30,30);
			op02 = new Vector2(-100,-100);
		}
			
		UIButton cheatButton;
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone){
			cheatButton = UIHelper.CreateButton("unlock-01-large.png","unlock-02-large.png",(int)op03.x,(int)op03.y, UIHelper.Align.TopLeft);
		}else{
			cheatButton = UIHelper.CreateButton("unlock-01.png","unlock-02.png",(int)op03.x,(int)op03.y, UIHelper.Align.TopLeft);
		}
		// The scene switch waits 0.8 s on scaled time.
		cheatButton.onTouchUpInside += sender =>{
			Invoke("LoadCheatScreen",0.8f);
		};
		
		// Both mute buttons sit at the same spot and only one is visible at a time. muteButton01
		// mutes and muteButton02 resumes.
		muteButton01 = UIHelper.CreateButton("mute-01.png","mute-02.png",(int)op02.x,(int)op02.y, UIHelper.Align.TopRight);
		muteButton02 = UIHelper.CreateButton("mute-03.png","mute-04.png",(int)op02.x,(int)op02.y, UIHelper.Align.TopRight);
			
		muteButton01.onTouchUpInside += sender =>{
			Debug.Log("Muting");
			AudioHelper.MuteSfx();
			AudioHelper.MuteMusic();
			muteButton01.hidden = true;
			muteButton02.hidden = false;
			// The options toggle backgrounds are only updated while an options screen is up.
			if(inOptions){
				musicBg1.hidden = false;
				musicBg2.hidden = true;
				sfxBg1.hidden = false;
				sfxBg2.hidden = true;
			}
		};
			
		muteButton02.onTouchUpInside += sender =>{
			Debug.Log("Resuming");
			AudioHelper.ResumeSfx();
			AudioHelper.ResumeMusic();
			muteButton01.hidden = false;
			muteButton02.hidden = true;
			if(inOptions){
				musicBg1.hidden = true;
				musicBg2.hidden = false;
				sfxBg1.hidden = true;
				sfxBg2.hidden = false;
			}
		};
			
			
		// The mute button shows while either channel is audible; only when music and effects are
		// both muted does the resume button appear.
		if(!AudioHelper.musicMute || !AudioHelper.sfxMute){
			muteButton01.hidden = false;
			muteButton02.hidden = true;
		}else{
			muteButton01.hidden = true;
			muteButton02.hidden = false;
		}
			
		//options
		if(UIHelper.platform == UIHelper.PlatformScales.iPhone){
			// Play and options share one position and swap visibility when pressed.
			menu2Button = UIHelper.CreateButton("play-01-large.png","play-02-large.png",(int)op01.x,(int)op01.y, UIHelper.Align.TopRight);
			menu1Button = UIHelper.CreateButton("options-01-large.png","options-02-large.png",(int)op01.x,(int)op01.y, UIHelper.Align.TopRight);
		}else{
			menu2Button = UIHelper.CreateButton("play-01.png","play-02.png",(int)op01.x,(int)op01.y, UIHelper.Align.TopRight);
			menu1Button = UIHelper.CreateButton("options-01.png","options-02.png",(int)op01.x,(int)op01.y, UIHelper.Align.TopRight);
		}
			
		menu1Button.onTouchUpInside += sender =>{
			// finished is set by FadeAudio once the level load starts, and from then on the
			// options button does nothing. Game time freezes half a second after opening.
			if(!finished){
				Invoke("PauseMenu",0.5f);
				menu1Button.hidden  = true;
				menu2Button.hidden  = false;
				OptionsScreen();	
			}
		};
			
		menu2Button.onTouchUpInside += sender =>{
			// Cancelling stops a pending PauseMenu when play is pressed within the 0.5 s window.
			CancelInvoke("PauseMenu");
			Time.timeScale = 1.0f;
			menu1Button.hidden  = false;
			menu2Button.hidden  = true;
			// Clearing the flag before fading makes OptionsScreenFade hide the grey overlay and
			// lets OptionsDestroy restore time scale instead of opening the reset prompt.
			levelResetConfirm = false;
			OptionsScreenFade();
			enableOptions = false;
		};
			
		menu1Button.hidden = false; //false default
		menu2Button.hidden = true;	//true default
	}
	
	void PauseMenu(){	
		Time.timeScale = 0f;
	}
	
	void UnpauseMenu(){	
		Time.timeScale = 1.0f ;
	}
	
	
	//-- Main Option Screens
	void OptionsScreen(){
		// Each sprite goes into optionsGroup so one fade and one destroy pass can handle the whole
		// screen. All of them fade from 0 to 1 over 0.5 s.
		levelResetConfirm = false;
		fadeInOptions.GetComponent<GreyFade>().StartFadeInObj();
		optionScreenNum = 1;
		inOptions = true; 
			//-- BG
			optionsGroup.Add(UIHelper.CreateImageCenter("options-bg-3.png"));
			
			//-- Sound Toggles
			sfxBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png",-65,0);
			sfxBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png",-65,0);
			optionsGroup.Add(sfxBg1);
			optionsGroup.Add(sfxBg2);
			// bg1 shows when muted and bg2 when audible; the same rule holds for music below.
			sfxBg1.hidden = (AudioHelper.sfxMute == false);
			sfxBg2.hidden = (AudioHelper.sfxMute == true);
			
			Debug.Log("Options Start");
			
			musicBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png",-190,0);
			musicBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png",-190,0);
			optionsGroup.Add(musicBg1);
			optionsGroup.Add(musicBg2);
			musicBg1.hidden = (AudioHelper.musicMute == false);
			musicBg2.hidden = (AudioHelper.musicMute == true);
			
			Debug.Log("Music Toggle");
			
			//-- BUTTONS
			//music toggle
			UIButton musicToggle = UIHelper.CreateButtonCenter("op-button-audio-07.png","op-button-audio-06.png",-192,0);
			musicToggle.onTouchUpInside += sender =>{
				if(AudioHelper.musicMute)
					AudioHelper.ResumeMusic();
				else
					AudioHelper.MuteMusic();
				// After each toggle the corner mute pair is brought back into line with the
				// combined mute rule.
				musicBg1.hidden = (AudioHelper.musicMute == false);
				musicBg2.hidden = (AudioHelper.musicMute == true);
				if(!AudioHelper.musicMute || !AudioHelper.sfxMute){
					muteButton01.hidden = false;
					muteButton02.hidden = true;
				}else{
					muteButton01.hidden = true;
					muteButton02.hidden = false;
				}
			};
			optionsGroup.Add(musicToggle);
			
			UIButton sfxToggle = UIHelper.CreateButtonCenter("op-button-audio-08.png","op-button-audio-05.png",-67,0);
			sfxToggle.onTouchUpInside += sender =>{
				if(AudioHelper.sfxMute)
					AudioHelper.ResumeSfx();
				else
					AudioHelper.MuteSfx();
				sfxBg1.hidden = (AudioHelper.sfxMute == false);
				sfxBg2.hidden = (AudioHelper.sfxMute == true);
				if(!AudioHelper.musicMute || !AudioHelper.sfxMute){
					muteButton01.hidden = false;
					muteButton02.hidden = true;
				}else{
					muteButton01.hidden = true;
					muteButton02.hidden = false;
				}
			};
			optionsGroup.Add(sfxToggle);
			
			//-- Back to Menu
			UIButton toMenu = UIHelper.CreateButtonCenter("op-button-menu-01.png","op-button-menu-03.png",65,0);
			toMenu.onTouchUpInside += sender =>{
				// The pending pause is cancelled and OptionsDestroy sets time scale to 1 after the
				// fade, so BackToTitle can still fire on scaled time.
				CancelInvoke("PauseMenu");
				menu1Button.hidden  = false;
				menu2Button.hidden  = true;
				OptionsScreenFade();
				Invoke("BackToTitle",0.8f);
				return;
			};
			optionsGroup.Add(toMenu);
			
			UIButton resetLevel = UIHelper.CreateButtonCenter("op-button-return-01.png","op-button-return-04.png",190,0);
			resetLevel.onTouchUpInside += sender =>{
				// Setting the flag first keeps the grey overlay up and makes OptionsDestroy open
				// the confirm screen instead of resuming.
				levelResetConfirm = true;
				OptionsScreenFade();
			};
			optionsGroup.Add(resetLevel);
			
			//-- Close
			UIButton kill;
			if(UIHelper.platform == UIHelper.PlatformScales.iPhone){
				kill = UIHelper.CreateButtonCenter("close-01-large.png","close-02-large.png",295, -84);
			}else{
				kill = UIHelper.CreateButtonCenter("close-01.png","close-02.png",285, -82);
			}
			kill.onTouchUpInside += sender =>{
				CancelInvoke("PauseMenu");
				menu1Button.hidden  = false;
				menu2Button.hidden  = true;
				OptionsScreenFade();
			};
			optionsGroup.Add(kill);
			
			foreach(UISprite sprite in optionsGroup)
				sprite.alphaFromTo(0.5f, 0f, 1f, Easing.Linear.easeIn);
		
		// Sets inOptions again after 1 s even though it is already set above.
		Invoke("InOptions",1.0f);
	}
	
	void LoadCheatScreen(){
		Application.LoadLevel("CheatScreen");
	}
	
	void BackToTitle(){
		Application.LoadLevel("menus");
	}
	
	void InOptions(){
		inOptions = true;
	}
	
	void OptionsScreenFade(){
		// The grey overlay is left in place when moving on to the reset prompt.
		if(!levelResetConfirm){
			fadeInOptions.GetComponent<GreyFade>().StartFadeOutObj();
		}
		bool completeFunctionCalled = false;
		foreach(UISprite sprite in optionsGroup)
		{
			// Only the first sprite's tween gets OptionsDestroy, so the callback runs once per
			// fade. An empty group never calls it.
			if(!completeFunctionCalled)
				sprite.alphaTo(0.5f, 0f, Easing.Linear.easeIn).onComplete = OptionsDestroy;
			else
				sprite.alphaTo(0.5f, 0f, Easing.Linear.easeIn);
			
			completeFunctionCalled = true;
		}
		Debug.Log("InvokingOptionsScreenDestroy");				
	}
	
	/// <summary>
	/// Runs after the 0.5 s fade-out. It destroys and clears the group, then branches on
	/// levelResetConfirm.
	/// </summary>
	public void OptionsDestroy(){
		Debug.Log("Destroy");	
		inOptions = false;
		foreach(UISprite sprite in optionsGroup){
			sprite.destroy();
		}
		optionsGroup.Clear();
		optionsFade = false;
		if(levelResetConfirm){
			Debug.Log("Load Reset Confirm");
			OptionsTwoScreen();
		}else{
			Time.timeScale = 1.0f;
		}
	}
	
	void OptionsTwoScreen(){
		Debug.Log("Hey 1");
		// Time is frozen at once here, unlike the delayed pause on the first screen.
		Time.timeScale = 0.0f;
		inOptions = true;
		optionScreenNum = 2;
		returnToPrev = false;
			
		optionsGroup.Add(UIHelper.CreateImageCenter("options-bg-2.png"));
			
		//-- Images		
		optionsGroup.Add(UIHelper.CreateImageCenter("op-button-return-03.png",0,-60));
		optionsGroup.Add(UIHelper.CreateImageCenter("op-q-mark-01.png",0,-150));
		
		//-- xBack Buttons		
		UIButton noButton = UIHelper.CreateButtonCenter("op-button-no-01.png","op-button-no-03.png",-65,60);
		// No returns to the first options screen through OptionsTwoDestroy.
		noButton.onTouchUpInside += sender =>{
			returnToPrev = true;
			OptionsTwoFade();
			return;
		};
			
		optionsGroup.Add(noButton);
			
		UIButton yesButton = UIHelper.CreateButtonCenter("op-button-yes-01.png","op-button-yes-03.png",65,60);
		// Yes deletes save data right away, before the 1 s fade ends; OptionsTwoDestroy then loads
		// the menus scene.
		yesButton.onTouchUpInside += sender =>{
			returnToPrev = false;
			OptionsTwoFade();
			SaveHelper.DeleteSaveData();			
			return;
		};
			
		optionsGroup.Add(yesButton);
			
		foreach(UISprite sprite in optionsGroup)
			sprite.alphaFromTo(0.5f, 0f, 1f, Easing.Linear.easeIn);
	}
	
	void OptionsTwoFade(){
		bool completeFunctionCalled = false;
		foreach(UISprite sprite in optionsGroup)
		{
			// Same single-callback pattern as OptionsScreenFade, but over 1 s.
			if(!completeFunctionCalled)
				sprite.alphaTo(1f, 0f, Easing.Linear.easeIn).onComplete = OptionsTwoDestroy;
			else
				sprite.alphaTo(1f, 0f, Easing.Linear.easeIn);
			
			completeFunctionCalled = true;
		}
	}
	
	void OptionsTwoDestroy(){
		foreach(UISprite sprite in optionsGroup)
		{
			sprite.destroy();
		}
		optionsGroup.Clear();
		if(!returnToPrev){
			// Time.timeScale is global and stays set across scene loads, so it is put back to 1
			// before leaving.
			Time.timeScale = 1f;
			Application.LoadLevel("menus");
		}else{
			OptionsScreen();
		}
	}
	
	void FadeInStart(){
		fadeIn.GetComponent<GreyFade>().StartFadeOutObj();
	}
	
	void FadeOutStart(){
		fadeIn.GetComponent<GreyFade>().StartFadeInObj();
	}
	
///// - Scroll Methods - /////	
	
	void ScrollToPlanet(int planetNum){
		// Destination changes are ignored while the game is paused.
		if(Time.timeScale == 0f)
			return;
		scrollDest = PlanetSelect.planetSelectList[planetNum].transform.position.z;	
	}
	
	void WarpToPlanet(int planetNum){
		Debug.Log("-- WarpPlanet - ScrollDest : " + scrollDest);
		Debug.Log("-- WarpPlanet - planetNum : " + planetNum);
		Debug.Log("-- WarpPlanet - lastSelect : " + lastSelectedPlanet);
		Debug.Log("-- WarpPlanet - planetList : " + PlanetSelect.planetSelectList[planetNum]);
		// Sets both the destination and the position, so Scroll has nothing left to ease toward.
		scrollDest = PlanetSelect.planetSelectList[planetNum].transform.position.z;
		transform.position = new Vector3(transform.position.x, transform.position.y, PlanetSelect.planetSelectList[planetNum].transform.position.z);
	}
	
	void WarpToPlanetAndHighlight(int planetNum){
		WarpToPlanet(planetNum);
		PlanetSelect.planetSelectList[planetNum].Highlight();
	}
	
	private float scrollFactor;
	private UIImage selectBarFg;
	private float scrollDest;
	private bool mouseScroll;
	private float prevMouseX;
	void Scroll(){
		// While mouseScroll is set, each pixel of horizontal mouse movement shifts the destination
		// by 0.02 units.
		if(mouseScroll){
			scrollDest -= (prevMouseX - Input.mousePosition.x) * 0.02f;
			prevMouseX = Input.mousePosition.x;
		}
		
		// Lerping a fraction of the remaining distance on each tick gives an ease-out. The
		// destination is clamped as well, so it can never sit beyond a limit that the position
		// cannot reach.
		float scrollPos = Mathf.Lerp(transform.position.z, scrollDest, Time.deltaTime * 3);
		scrollPos = Mathf.Clamp(scrollPos, minHorizScroll, maxHorizScroll);
		scrollDest = Mathf.Clamp(scrollDest, minHorizScroll, maxHorizScroll);
		
		// scrollFactor runs from 0 at minHorizScroll to 1 at maxHorizScroll. The bar then moves
		// from 216 to -216 pixels; at the midpoint, 216 - 0.5*432 = 0.
		scrollFactor = (scrollPos - minHorizScroll) / (maxHorizScroll - minHorizScroll);
		
		transform.position = new Vector3(transform.position.x, transform.position.y, scrollPos);
		UIHelper.PositionRelative(selectBarFg, UIHelper.Align.Bottom, (int)(216 - scrollFactor * 432), 9);
	}
	
	private UnityEngine.Vector3 mousePosOrigin = UnityEngine.Vector3.zero;
	 
	private bool selectEnabled = true;
	private int selectablePlanet = 1;

	private bool disableMinifigHide;
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
		// On Web only: when the mouse ray origin is more than 5.8 units ahead of or behind the rig
		// in z, the destination drifts 0.1 per frame that way.
		if(UIHelper.platform == UIHelper.PlatformScales.Web){	
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			if(ray.origin.z - transform.position.z < -5.8f){
				scrollDest -= 0.1f;
			}else if(ray.origin.z - transform.position.z > 5.8f){
				scrollDest += 0.1f;
			}
		}
	}
	
	/// <summary>
	/// Static, so the load guard and the finished flag persist across scene loads.
	/// </summary>
	public static bool loading;
	public static bool finished; //is level finished?
	public  bool optionsFade;
	private bool inOptions;
	public List<UISprite> optionsGroup = new List<UISprite>(); 
	private GameObject fadeIn;
	private GameObject fadeInOptions;
	private int optionScreenNum = 1;
	private int prevOption = 1;
	private bool enableOptions;

	private UIButton menu1Button;
	private UIButton menu2Button;
	private UIButton muteButton01;
	private UIButton muteButton02;
	
	private UIImage musicBg1;
	private UIImage musicBg2;

	private UIImage sfxBg1;
	private UIImage sfxBg2;

	private bool levelResetConfirm;
	private bool returnToPrev;
	
	/// <summary>
	/// Load Selected Level/CutScene 
	/// </summary>
	void LoadSelectedLevelStart()
	{
		if(loading)
			return;
		// The guard makes a second call do nothing while a load is under way.
		loading = true;
		fadeIn.GetComponent<GreyFade>().StartFadeInObj();
		// About 30 FadeAudio calls fit in the 1 s before LoadSelectedLevelComplete, each passing
		// 0.04 to FadeMusic.
		InvokeRepeating("FadeAudio",0.0333f,0.0333f);
		Invoke("LoadSelectedLevelComplete",1.0f);
	}
	
		//fade Audio
	void FadeAudio(){
		finished = true;
		AudioHelper.FadeMusic(0.00333f*12);
	}
	
	void LoadSelectedLevelComplete()
	{
		// Builds the level name from the faction name and a two-digit number, adding "Tut" for
		// planets up to 5. Planet 11 gives faction + "11", and planet 4 gives faction + "04Tut".
		loading = false;
		levelNumberCurrent = transitionToPlanetNumber;
		LevelSelectUI.levelNumberCurrent = transitionToPlanetNumber;//If game is complete
		//-- Set Level
		if(transitionToPlanetNumber > 9)
			selectedLevel = InputHelper.inputFaction.ToString() + transitionToPlanetNumber;
		else
			selectedLevel = InputHelper.inputFaction.ToString() + "0" + transitionToPlanetNumber;
		
		if(transitionToPlanetNumber <= 5)
			selectedLevel += "Tut";
		
		// The cut scene is chosen by the planet number's band, not by the level name.
		levelNumberCurrent = transitionToPlanetNumber;
		LevelSelectUI.selectedLevel = selectedLevel;//If game is complete
		
		//-- Set CutScene
		Application.LoadLevel(GetCutScene(levelNumberCurrent));
	}
	
	/// <summary>
	/// Select Planets
	/// </summary>
	private bool SelectPlanets()
	{
		// Returns false while paused. Hovering an unlocked planet highlights it, marks its status
		// UI as hovering and returns true. Hovering elsewhere clears the current selection unless
		// disableMinifigHide is set.
		if(Time.timeScale == 0)
			return false;
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
		{
			if(hit.collider.gameObject.GetComponent<PlanetSelect>())
			{
				if(hit.collider.gameObject.GetComponent<PlanetSelect>().unlocked)
				{
					CursorUI.ShowFrame();
					PlanetStatusUI.planetStatusUI[hit.collider.gameObject.GetComponent<PlanetSelect>().levelNumber].hovering = true;
					// Hovering the planet that is already selected keeps its highlight and returns
					// early.
					if(planetSelected == hit.collider.gameObject.GetComponent<PlanetSelect>())
						return true;
					
					if(planetSelected)
					{
						planetSelected.Unhighlight();
						planetSelected = null;
					}
					
					planetSelected = hit.collider.gameObject.GetComponent<PlanetSelect>();
					planetSelected.Highlight();
					
					return true;
				}else{
					if(planetSelected){
						PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
					}
					return false;
				}
					
			}else if(planetSelected && !disableMinifigHide)
			{
				planetSelected.Unhighlight();
				PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
				planetSelected = null;
				return false;
			}

		}else if(planetSelected && !disableMinifigHide)
		{
			planetSelected.Unhighlight();
			PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
			planetSelected = null;
			return false;
		}else if(planetSelected){
			PlanetStatusUI.planetStatusUI[planetSelected.levelNumber].hovering = false;
		}
		return false;
	}
	
	
	/// <summary>
	/// Get Cutscene for level that finished (can also be used for getting next CutScene);
	/// </summary>
	/// <returns>
	/// The next cut scene.
	/// </returns>
	public static string GetNextCutScene(){
		// GetNextLevel increments levelNumberCurrent, so both the "Tut" test and the band use the
		// new number: current 10 becomes 11 and yields CutScene02.
		selectedLevel = GetNextLevel();
		if(levelNumberCurrent <= 5)
			selectedLevel += "Tut";
		
		if(levelNumberCurrent <= 10 )//Lvl 00-10
			return InputHelper.inputFaction.ToString() + "CutScene01";
		if(levelNumberCurrent > 10 && levelNumberCurrent <= 20 )//Lvl 11-20
			return InputHelper.inputFaction.ToString() + "CutScene02";
		if(levelNumberCurrent > 20 )//Lvl 21-30
			return InputHelper.inputFaction.ToString() + "CutScene03";
		return string.Empty;
	}
	
	public static string GetCutScene(int levelNumber){
		// Bands: up to 10 gives CutScene01, 11–20 gives CutScene02, and above 20 gives CutScene03,
		// each prefixed with the faction name.
		if(levelNumber <= 10 )//Lvl 00-10
			return InputHelper.inputFaction.ToString() + "CutScene01";
		if(levelNumber > 10 && levelNumber <= 20 )//Lvl 11-20
			return InputHelper.inputFaction.ToString() + "CutScene02";
		if(levelNumber > 20 )//Lvl 21-30
			return InputHelper.inputFaction.ToString() + "CutScene03";
		return string.Empty;
	}
	
	/// <summary>
	/// Gets the next level.
	/// </summary>
	public static string GetNextLevel(){
		// Changes the shared static before building the name. Current 8 becomes 9 and gives
		// faction + "09"; current 9 becomes 10 and gives faction + "10".
		levelNumberCurrent++;
		if(levelNumberCurrent < 10 )
		{
			return string.Empty + InputHelper.inputFaction.ToString() + "0" + levelNumberCurrent.ToString();
		}
		return string.Empty + InputHelper.inputFaction.ToString() + levelNumberCurrent.ToString();
	}
}
