/*
 * Builds and tears down the screen frame, the corner mute and pause/settings buttons, and the
 * options panels shared by gameplay, the main menu and level select. Awake stores the instance in
 * a static field so other scripts can reach it. Frame images collect in frameObjects, and panel
 * sprites collect in optionsGroup. Each panel screen fills optionsGroup and fades it in. Its Fade
 * method fades the panel out and, one second later, uses Invoke by name to call a Destroy method
 * that destroys the sprites and clears the list. Click delegates read the button and background
 * fields that the Draw and panel methods assign, so the Draw methods have to run before a panel
 * opens.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Options screens (and buttons inside game and menu)
/// have their own type of UI, since it lives between
/// both game and menu.  To keep things simple, this
/// class handles all of the options screen
/// UI
/// </summary>
public class OptionsScreensUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance wakes, the last one to do so is the one stored here.
    /// </summary>
    public static OptionsScreensUI optionsScreensUI;

    /// <summary>
    /// Reassigned by whichever of DrawSettingsButton or DrawPauseButton ran last. The panel screens
    /// and their delegates show and hide whatever pair is stored here.
    /// </summary>
    UIButton playButton;
    UIButton pauseButton;
    
    /// <summary>
    /// Both mute buttons sit at the same offset. muteButton01 is shown while any audio channel
    /// plays, and muteButton02 is shown only while music and sfx are both muted.
    /// </summary>
    UIButton muteButton01;
    UIButton muteButton02;
    /// <summary>
    /// Set by the Yes button on screen two and read by OptionsTwoDestroy once the fade has
    /// finished.
    /// </summary>
    bool returnToPrev = false;
    /// <summary>
    /// Guards the mute delegates, since the background images they toggle exist only while a panel
    /// is open.
    /// </summary>
    bool inOptions = false; // false = not in options, true = in options
    
    //background button states
    UIImage musicBg1;
    /// <summary>
    /// For each pair, the 01 image is visible while that channel is muted and the 02 image is
    /// visible while it plays.
    /// </summary>
    UIImage musicBg2;
    UIImage sfxBg1;
    UIImage sfxBg2;
    
    // Frame objects are separate from the rest of the objects
    // in the scene -- we'll only use these when we want to switch screens
    List<UIObject> frameObjects = new List<UIObject>();
    
    // Keep track of previous and new options scene. There are 3 scenes:
    // 1:        note that options are accessible from gameplay
    // 2: question: exit or not?
    // 3:        note that options are accessible from menu
    int prevOption = 1;
    /// <summary>
    /// Holds every sprite of the open panel. The Fade and Destroy methods walk this list, so a
    /// second panel opened before the Destroy call runs is added to the same list and is torn down
    /// with it.
    /// </summary>
    public List<UISprite> optionsGroup = new List<UISprite>();

    // current options screen
    int optionScreenNum = 1;

	// Use this for initialization
	void Awake () {
        // Other scripts reach this component through the static field instead of searching for it.
        optionsScreensUI = this;
	}
	
    public void DrawBorders ()
    {
        // No extra top-right piece; the false argument selects the non-game bottom corners.
        DrawBorders(0, false);
    }
    
    public void DrawBordersMenu ()
    {
        DrawBorders(0, false);
    }
    
    public void DrawBordersLevelSelect ()
    {
        DrawBordersCheat();
    }
    
    public void DrawBordersCheat()
    {
        // Adds the size-2 top-right piece, then a mirrored copy of the extra top-right art at the
        // top left. iPad uses art 03 at x 108, and every other platform uses art 02 at x 129.
        DrawBorders(2, false);
        if (UIHelper.platform == UIHelper.PlatformScales.iPad)
        {
   
            UIImage img = UIHelper.CreateImage("frame-top-right-03.png", 108, 0, UIHelper.Align.TopLeft);
            // A negative x scale flips the image horizontally, so the right-corner art also serves
            // the left side.
            img.localScale = new Vector3(-img.localScale.x, img.localScale.y, img.localScale.z);
            frameObjects.Add(img);
        }
        else
        {
            UIImage img = UIHelper.CreateImage("frame-top-right-02.png", 129, 0, UIHelper.Align.TopLeft);
            img.localScale = new Vector3(-img.localScale.x, img.localScale.y, img.localScale.z);
            frameObjects.Add(img);           
        }
    }
    
    /// <summary>
    /// Draws the UI borders that sandwich in the game
    /// </summary>
    public void DrawBorders (int topRightAmount, bool inGame)
    {
        UIImage borderImage;

        //compute scaling factor (for desktop?)
        float scalex = (Screen.width-196-196+8)/20.0f;
        float scaley = (Screen.height-196-196+8)/20.0f;
        
        // Refreshes UIHelper.platform before the platform checks below read it.
        UIHelper.SetCurrentPlatform();
        // Any platform other than iPhone, including Web, gets the iPad frame art.
        string platformText = "iPad";
        if (UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            platformText = "iPhone";
        }
        
        // top
        borderImage = UIHelper.CreateImage("frame-top-"+platformText+".png", 0, 0, UIHelper.Align.Top);
        // Each created image is added to frameObjects so DestroyBorders can remove it later.
        frameObjects.Add(borderImage);

        // bottom
        if (UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            // hack here for bottom screen edge problem on iOS
            borderImage = UIHelper.CreateImage("frame-top-"+platformText+".png", 0, -1, UIHelper.Align.Bottom);    
        }
        else
        {
            borderImage = UIHelper.CreateImage("frame-top-"+platformText+".png", 0, 0, UIHelper.Align.Bottom);
        }
        
        frameObjects.Add(borderImage);

        // left
        if (UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            // hack here for left screen edge problem on iOS
             borderImage = UIHelper.CreateImage("frame-left-"+platformText+".png", -1, 0, UIHelper.Align.Left);
        }
        else
        {
            borderImage = UIHelper.CreateImage("frame-left-"+platformText+".png", 0, 0, UIHelper.Align.Left);
        }
        
        frameObjects.Add(borderImage);

        // Makes the vertical scale 0.1 more than the horizontal one; for example, an x scale of 1
        // gives a y scale of 1.1.
        borderImage.localScale = new Vector3(borderImage.localScale.x, borderImage.localScale.x + 0.1f, borderImage.localScale.z);

        // right
        borderImage = UIHelper.CreateImage("frame-left-" + platformText + ".png", 0, 0, UIHelper.Align.Right);
        borderImage.localScale = new Vector3(borderImage.localScale.x, borderImage.localScale.x + 0.1f, borderImage.localScale.z);
        frameObjects.Add(borderImage);

        // top left
        borderImage = UIHelper.CreateImage("frame-top-right-00.png", 196, 0, UIHelper.Align.TopLeft);
        borderImage.localScale = new Vector3(-borderImage.localScale.x, borderImage.localScale.y, borderImage.localScale.z);
        frameObjects.Add(borderImage);
        
        // top right
        borderImage = UIHelper.CreateImage("frame-top-right-00.png", 0, 0, UIHelper.Align.TopRight);
        frameObjects.Add(borderImage);
        

        if (topRightAmount > 0)
        {
            // The file number is topRightAmount, plus 1 on iPad. For example, an amount of 2 loads
            // frame-top-right-02.png on iPhone and frame-top-right-03.png on iPad. An amount of 0
            // or less adds no piece.
            borderImage = UIHelper.CreateImage("frame-top-right-0" + (topRightAmount + ((UIHelper.platform == UIHelper.PlatformScales.iPad) ? 1 : 0)) + ".png", 0, 0, UIHelper.Align.TopRight);
            frameObjects.Add(borderImage);
        }

        // bottom corners
        if (inGame)
        {
            borderImage = UIHelper.CreateImage("frame-top-right-00.png", 196, 196, UIHelper.Align.BottomLeft);
            // Negating both scales turns the top-right art into the bottom-left corner.
            borderImage.localScale = new Vector3(-borderImage.localScale.x, -borderImage.localScale.y, borderImage.localScale.z);
            frameObjects.Add(borderImage);
            
            borderImage = UIHelper.CreateImage("frame-top-right-00.png", 0, 196, UIHelper.Align.BottomRight);
            borderImage.localScale = new Vector3(borderImage.localScale.x, -borderImage.localScale.y, borderImage.localScale.z);
            frameObjects.Add(borderImage);
        }
        else
        {
            borderImage = UIHelper.CreateImage("frame-top-right-00.png", 196, 196, UIHelper.Align.BottomLeft);
            borderImage.localScale = new Vector3(-borderImage.localScale.x, -borderImage.localScale.y, borderImage.localScale.z);
            frameObjects.Add(borderImage);
            
            borderImage = UIHelper.CreateImage("frame-top-right-00.png", 0, 196, UIHelper.Align.BottomRight);
            borderImage.localScale = new Vector3(borderImage.localScale.x, -borderImage.localScale.y, borderImage.localScale.z);
            frameObjects.Add(borderImage);
        }
    }
   
    /// <summary>
    /// Destroys frame objects, when we're switching to a new screen
    /// </summary>
    public void DestroyBorders ()
    {
        // Destroys each frame sprite, then clears the list so the next DrawBorders starts empty. A
        // second call does nothing because the list is already empty.
        foreach (UISprite o in frameObjects)
        {
            o.destroy();
        }
        frameObjects.Clear();
    }
   
    /// <summary>
    /// Draws the buttons in the game that link to the options screen
    /// </summary>
    public void DrawButtonsInGame() {
        
        // The mute pair is drawn first, then the pause/play pair that opens screen one.
        DrawMuteButton ();
        DrawPauseButton();
       
    }

    /// <summary>
    /// Draws the buttons in the main menu that link to the options screens
    /// </summary>
    public void DrawButtonsInMenu ()
    {
        DrawMuteButton();
        // Use a different type of button here.
        // Instead of bringing up the options menu
        // to the side (in the game), we'll just
        // have it swap out.
        System.Action<UIButton> playDel = delegate(UIButton sender) {
            Debug.Log ("Clicked FadeIn");
            // Ignores taps once the menu is finished; otherwise the menu fades itself over to the
            // options view.
            if (! MenuUI.finished) {
                    MenuUI.menuUI.FadeToOptions ();
            }
        };

        System.Action<UIButton> pauseDel = delegate(UIButton sender) {
            Debug.Log ("Clicked FadeOut");
            // Fades out screen three, which closes the panel after one second.
            OptionsThreeFade();
        };
        
        // The first delegate is attached to the options-icon button, and the second to the
        // play-icon button shown while the panel is open.
        DrawSettingsButton(playDel, pauseDel);

    }
    
    
    /// <summary>
    /// Draws the buttons in the main menu that link to the options screens
    /// </summary>
    public void DrawButtonsInLevelSelect ()
    {
        DrawMuteButton();
        // Use a different type of button here.
        // Instead of bringing up the options menu
        // to the side (in the game), we'll just
        // have it swap out.
        System.Action<UIButton> playDel = delegate(UIButton sender) {
            // In level select, tapping the options icon swaps it for the play icon and opens
            // screen four, unless level select has finished.
            if (! LevelSelectUI.finished)
            {
                pauseButton.hidden = true;
                playButton.hidden = false;
                OptionsFourScreen ();
            }
        };

        System.Action<UIButton> pauseDel = delegate(UIButton sender) {
            // Only swaps the icons back; the panel itself is closed by its own close and menu
            // buttons.
            pauseButton.hidden = false;
            playButton.hidden = true;
        };
        
        DrawSettingsButton(playDel, pauseDel);

    }
    
    

    /// <summary>
    /// Draws the mute/unmute buttons
    /// </summary>
    public void DrawMuteButton()
    {
                // Button can be moved around a bit, but should remain onscreen
        Vector2 buttonOffset = Vector2.one;  // is there a Vector2 zero prop?
        // Web and mobile get their own corner offsets; any other platform keeps (1, 1).
        if (UIHelper.platform == UIHelper.PlatformScales.Web)
        {
            buttonOffset = new Vector2(60, 20);    
        }
        else if (UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            buttonOffset = new Vector2(-100, -100);
        }       
        
        // One button mutes, the other one unmutes
        muteButton01 = UIHelper.CreateButton ("mute-01.png", "mute-02.png", (int)buttonOffset.x, (int)buttonOffset.y, UIHelper.Align.TopRight);
        muteButton02 = UIHelper.CreateButton ("mute-03.png", "mute-04.png", (int)buttonOffset.x, (int)buttonOffset.y, UIHelper.Align.TopRight);

        // Mute sound options
        muteButton01.onTouchUpInside += delegate(UIButton sender) {
            Debug.Log ("Muting");
            // Mutes both channels at once, whatever their previous separate states were.
            AudioHelper.MuteSfx ();
            AudioHelper.MuteMusic ();
            muteButton01.hidden = true;
            muteButton02.hidden = false;
            
            // Only updates the background images while a panel exists; otherwise those fields may
            // point at sprites that were already destroyed.
            if (inOptions)
            {
                musicBg1.hidden = false;
                musicBg2.hidden = true;
                sfxBg1.hidden = false;
                sfxBg2.hidden = true;
            }
        };
        
            // Unmute sound options
        muteButton02.onTouchUpInside += delegate(UIButton sender) {
            Debug.Log ("Resuming");
            AudioHelper.ResumeSfx ();
            AudioHelper.ResumeMusic ();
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
        
        // startup state
        if (AudioHelper.musicMute == false || AudioHelper.sfxMute == false)
        {
            muteButton01.hidden = false;
            muteButton02.hidden = true;
        }
        else
        {
            muteButton01.hidden = true;
            muteButton02.hidden = false;
        }  
    }
    

    
    /// <summary>
    /// Draws the settings button in the in-game and in-menu options views
    /// </summary>
    /// <param name="pauseDel">
    /// A <see cref="System.Action<UIButton>"/> that takes a function to run when pause button is clicked
    /// </param>
    /// <param name="playDel">
    /// A <see cref="System.Action<UIButton>"/> that takes a function to run when play button is clicked
    /// </param>
    public void DrawSettingsButton (System.Action<UIButton> pauseDel, System.Action<UIButton> playDel)
    {
        // The caller supplies the behaviour of both buttons; this method only builds them, orders
        // them and sets which one is visible.
        Debug.Log("Drawing Settings Button");
        
        // Button can be moved around a bit, but should remain onscreen
        Vector2 buttonOffset = Vector2.one;  // is there a Vector2 zero prop?
        if (UIHelper.platform == UIHelper.PlatformScales.Web)
        {
            buttonOffset = new Vector2(15, 65);    
        }
        else if (UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            buttonOffset = new Vector2(30, 30);
        }       
        
        playButton = UIHelper.CreateButton ("play-01.png", "play-02.png", (int)buttonOffset.x, (int)buttonOffset.y, UIHelper.Align.TopRight);
        pauseButton = UIHelper.CreateButton ("options-01.png", "options-02.png", (int)buttonOffset.x, (int)buttonOffset.y, UIHelper.Align.TopRight);
        
        // The play button is drawn above the options button (100 over 99) where they overlap.
        playButton.zIndex = 100;
        pauseButton.zIndex = 99;
        
        // This built-in handler is added before the caller's delegate, so it runs first on each
        // tap.
        pauseButton.onTouchUpInside += delegate(UIButton sender) {
            pauseButton.disabled = false;
            playButton.disabled = true;
        };
        pauseButton.onTouchUpInside += pauseDel;
        

        playButton.onTouchUpInside += delegate(UIButton sender) {
            pauseButton.disabled = true;
            playButton.disabled = false;
        };
        playButton.onTouchUpInside += playDel;
        
    
        // Only show the appropriate type of button
        pauseButton.hidden = false;
        playButton.hidden = true;
        
        // make bigger on ipad
        if (UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            // On iPad and iPhone both buttons are scaled by 1.5, but only while GameUI.finished is
            // false.
            if (! GameUI.finished) 
            {
                UIHelper.ScaleElementRel(pauseButton, 1.5f);
                UIHelper.ScaleElementRel(playButton, 1.5f);
            }
        }
    }
    
    
    
    /// <summary>
    /// Draws the pause/play buttons that are in the upper right corner
    /// </summary>
    public void DrawPauseButton() {
        
        // Button can be moved around a bit, but should remain onscreen
        Vector2 buttonOffset = Vector2.one;  // is there a Vector2 zero prop?
        if (UIHelper.platform == UIHelper.PlatformScales.Web)
        {
            buttonOffset = new Vector2(15, 65);    
        }
        else if (UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            buttonOffset = new Vector2(30, 30);
        }       
        
        // Draw a pause or a play button, according to the state of the game
        playButton = UIHelper.CreateButton ("play-01.png", "play-02.png", (int)buttonOffset.x, (int)buttonOffset.y, UIHelper.Align.TopRight);
        // Created at the same offset as the play button so the two swap in place.
        pauseButton = UIHelper.CreateButton ("pause-01.png", "pause-02.png", (int)buttonOffset.x, (int)buttonOffset.y, UIHelper.Align.TopRight);

        pauseButton.onTouchUpInside += delegate(UIButton sender) {
                // After the game has finished, pause taps do nothing. Otherwise the tap pauses
                // play, shows the play icon and opens screen one.
                if (! GameUI.finished) 
                {
                    GameUI.gameUI.Pause();
                    pauseButton.hidden = true;
                    playButton.hidden = false;
                    OptionsOneScreen ();
                }
            };
        
        playButton.onTouchUpInside += delegate(UIButton sender) {
                // Resumes the game and swaps the icons back without tearing down an open panel.
                GameUI.gameUI.Resume();   
                pauseButton.hidden = false;
                playButton.hidden = true;
            };
        
        // Only show the appropriate type of button
        pauseButton.hidden = false;
        playButton.hidden = true;
        
        // make bigger on ipad
        if (UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone)
        {
            if (! GameUI.finished) 
            {
                UIHelper.ScaleElementRel(pauseButton, 1.5f);
                UIHelper.ScaleElementRel(playButton, 1.5f);
            }
        }
        
    }
    
    
    
    // OPTIONS SCREEN 1 --------------------------
    public void OptionsOneScreen ()
    {        
        // Screen one is the in-game panel with audio, retry, menu and close buttons.
        optionScreenNum = 1;
        
        inOptions = true;
        pauseButton.hidden = false;
        playButton.hidden = true;
        // Pauses again so that opening this screen directly, and not through the pause button,
        // still stops play.
        GameUI.gameUI.Pause();

        // Background image
        optionsGroup.Add (UIHelper.CreateImageCenter ("options-bg-3.png"));
        sfxBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -65, 0);
        sfxBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -65, 0);
        optionsGroup.Add (sfxBg1);
        optionsGroup.Add (sfxBg2);
        // Each background pair starts out matching the current mute flags.
        sfxBg1.hidden = (AudioHelper.sfxMute == false);
        sfxBg2.hidden = (AudioHelper.sfxMute == true);
        musicBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -190, 0);
        musicBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -190, 0);
        optionsGroup.Add (musicBg1);
        optionsGroup.Add (musicBg2);
        musicBg1.hidden = (AudioHelper.musicMute == false);
        musicBg2.hidden = (AudioHelper.musicMute == true);        

        // Music button
        UIButton musicButton = UIHelper.CreateButtonCenter ("op-button-audio-07.png", "op-button-audio-06.png", -192, 0);
        musicButton.onTouchUpInside += delegate(UIButton sender) {
                // Toggles only the music channel; the corner mute pair is then updated from both
                // flags.
                if (AudioHelper.musicMute)
                    AudioHelper.ResumeMusic();
                else
                    AudioHelper.MuteMusic();
                    
                musicBg1.hidden = (AudioHelper.musicMute == false);
                musicBg2.hidden = (AudioHelper.musicMute == true);

                // Keeps the corner mute pair consistent with the combined state: muteButton02
                // shows only when both channels are muted.
                if (AudioHelper.musicMute == false || AudioHelper.sfxMute == false)
                {
                    muteButton01.hidden = false;
                    muteButton02.hidden = true;
                }
                else
                {
                    muteButton01.hidden = true;
                    muteButton02.hidden = false;
                }
            };
        optionsGroup.Add (musicButton);

        // SFX button
        UIButton sfxButton = UIHelper.CreateButtonCenter ("op-button-audio-08.png", "op-button-audio-05.png", -67, 0);
        sfxButton.onTouchUpInside += delegate(UIButton sender) {
                if (AudioHelper.sfxMute)
                    AudioHelper.ResumeSfx();
                else
                    AudioHelper.MuteSfx();

                sfxBg1.hidden = (AudioHelper.sfxMute == false);
                sfxBg2.hidden = (AudioHelper.sfxMute == true);

                if (AudioHelper.musicMute == false || AudioHelper.sfxMute == false)
                {
                    muteButton01.hidden = false;
                    muteButton02.hidden = true;
                }
                else
                {
                    muteButton01.hidden = true;
                    muteButton02.hidden = false;
                }
            };
        optionsGroup.Add (sfxButton);

        // Retry button
        UIButton retryButton = UIHelper.CreateButtonCenter("op-button-replay-01.png", "op-button-replay-03.png", 65, 0); 
        retryButton.onTouchUpInside += delegate(UIButton sender) {
            // Resets the game with the true flag; this handler leaves the panel in place.
            GameUI.ResetGame(true);
        };
        optionsGroup.Add (retryButton);

        // Menu button
        UIButton menuButton = UIHelper.CreateButtonCenter ("op-button-menu-01.png", "op-button-menu-03.png", 190, 0);
        menuButton.onTouchUpInside += delegate(UIButton sender) {
                Debug.Log ("MENU CLICK");
                GameUI.gameUI.Resume ();
                pauseButton.hidden = false;
                playButton.hidden = true;
                
                //change style on exit (from darkside to jedi or vice-versa)
                if (LevelSelectUI.levelNumberCurrent > 20) {
                    if (InputHelper.inputFaction == ShipSprite.Faction.Jedi) {
                        InputHelper.inputFaction = ShipSprite.Faction.DarkSide;
                    }
                    else {
                        InputHelper.inputFaction = ShipSprite.Faction.Jedi;
                    }
                }
                
                // Invoke looks ExitGame up by name after 0.4 seconds, so renaming that method
                // without updating this string stops the exit. The fade starts right away.
                Invoke ("ExitGame", 0.4f);
                OptionsOneFade ();
            };
        optionsGroup.Add (menuButton);

        // Close button
        UIButton closeButton = UIHelper.CreateButtonCenter ("close-01.png", "close-02.png", 282, -82);
        closeButton.onTouchUpInside += delegate(UIButton sender) {
                GameUI.gameUI.Resume ();
                pauseButton.hidden = false;
                playButton.hidden = true;
                OptionsOneFade ();
            };
        optionsGroup.Add (closeButton);
        
        // Fade in / fade out transition effect
        foreach (UISprite obj in optionsGroup)
        {
            // Fades every panel sprite in from alpha 0 to 1.
            obj.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
        }
    }
    
    public void OptionsOneFade ()
    {
        foreach (UISprite obj in optionsGroup)
        {
            // Fades every panel sprite out to alpha 0 before it is removed.
            obj.alphaTo(0.5f, 0, Easing.Linear.easeIn);
        }
        // Destruction waits one second so the fade can finish first; the method is called by name.
        Invoke("OptionsOneDestroy", 1.0f);
    }
    
    public void OptionsOneDestroy ()
    {
        // Clearing inOptions first stops the mute delegates from touching the background sprites
        // destroyed below.
        inOptions = false;
        foreach (UISprite obj in optionsGroup)
        {
            obj.destroy();
        }
        optionsGroup.Clear();
    }
    
    // OPTIONS SCREEN 2 --------------------------
    public void OptionsTwoScreen ()
    {        
        inOptions = true;

        optionScreenNum = 2;
        // Reset on every open so an earlier Yes does not carry over into this visit.
        returnToPrev = false;

        // Background image
        optionsGroup.Add (UIHelper.CreateImageCenter ("options-bg-2.png"));
        optionsGroup.Add (UIHelper.CreateImageCenter ("op-button-return-03.png", 0, -60));
        optionsGroup.Add (UIHelper.CreateImageCenter ("op-q-mark-01.png", 0, -150));

        // No button
        UIButton noButton = UIHelper.CreateButtonCenter("op-button-no-01.png", "op-button-no-03.png", -65, 60);
        noButton.onTouchUpInside += delegate(UIButton sender) {
                // Reopens screen one, or this screen, after 1.1 seconds. That delay falls after
                // the 1.0-second OptionsTwoDestroy clears optionsGroup, so the new sprites are not
                // destroyed along with the old ones.
                if (prevOption == 1)
                    Invoke ("OptionsOneScreen", 1.1f);
                else
                    Invoke ("OptionsTwoScreen", 1.1f);
                OptionsTwoFade ();
            };
        optionsGroup.Add (noButton);
        
        // Yes button
        UIButton yesButton = UIHelper.CreateButtonCenter("op-button-yes-01.png", "op-button-yes-03.png", 65, 60);
        yesButton.onTouchUpInside += delegate(UIButton sender) {
                // Records the choice; the scene change happens in OptionsTwoDestroy after the
                // fade.
                returnToPrev = true;
                OptionsTwoFade ();
            };
        optionsGroup.Add (yesButton);
        
        foreach (UISprite obj in optionsGroup)
        {
            obj.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
        }
    }
    
    public void OptionsTwoFade ()
    {
        foreach (UISprite obj in optionsGroup)
        {
            obj.alphaTo(1.0f, 0, Easing.Linear.easeIn);
        }
        Invoke("OptionsTwoDestroy", 1.0f);
    }
    
    public void OptionsTwoDestroy ()
    {
        inOptions = false;
        foreach (UISprite obj in optionsGroup)
        {
            obj.destroy();
        }
        optionsGroup.Clear();
        // Only after Yes does this reset the game and load the ReturnToLevelSelect01 scene.
        if (returnToPrev) {
            GameUI.ResetGame();
            Application.LoadLevel("ReturnToLevelSelect01");
        }
    }
    
    // OPTIONS SCREEN 3 --------------------------
    public void OptionsThreeScreen ()
    {        
        // Screen three is the menu-side panel; it uses Time.timeScale directly instead of GameUI
        // pause and resume.
        optionScreenNum = 3;
        
        inOptions = true;
        pauseButton.hidden = false;
        playButton.hidden = true;

        // Background image
        UIImage bg = UIHelper.CreateImageCenter ("options-bg-3.png"); 
        // Gives the background zIndex 100, the same value as the play button.
        bg.zIndex = 100;
        optionsGroup.Add (bg);
        
        sfxBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -65, 0);
        sfxBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -65, 0);
        optionsGroup.Add (sfxBg1);
        optionsGroup.Add (sfxBg2);
        sfxBg1.hidden = (AudioHelper.sfxMute == false);
        sfxBg2.hidden = (AudioHelper.sfxMute == true);
        musicBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -190, 0);
        musicBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -190, 0);
        optionsGroup.Add (musicBg1);
        optionsGroup.Add (musicBg2);
        musicBg1.hidden = (AudioHelper.musicMute == false);
        musicBg2.hidden = (AudioHelper.musicMute == true);        

        // Music button
        UIButton musicButton = UIHelper.CreateButtonCenter ("op-button-audio-07.png", "op-button-audio-06.png", -192, 0);
        musicButton.onTouchUpInside += delegate(UIButton sender) {
                if (AudioHelper.musicMute)
                    AudioHelper.ResumeMusic();
                else
                    AudioHelper.MuteMusic();
                    
                musicBg1.hidden = (AudioHelper.musicMute == false);
                musicBg2.hidden = (AudioHelper.musicMute == true);

                if (AudioHelper.musicMute == false || AudioHelper.sfxMute == false)
                {
                    muteButton01.hidden = false;
                    muteButton02.hidden = true;
                }
                else
                {
                    muteButton01.hidden = true;
                    muteButton02.hidden = false;
                }
            };
        optionsGroup.Add (musicButton);

        // SFX button
        UIButton sfxButton = UIHelper.CreateButtonCenter ("op-button-audio-08.png", "op-button-audio-05.png", -67, 0);
        sfxButton.onTouchUpInside += delegate(UIButton sender) {
                if (AudioHelper.sfxMute)
                    AudioHelper.ResumeSfx();
                else
                    AudioHelper.MuteSfx();

                sfxBg1.hidden = (AudioHelper.sfxMute == false);
                sfxBg2.hidden = (AudioHelper.sfxMute == true);

                if (AudioHelper.musicMute == false || AudioHelper.sfxMute == false)
                {
                    muteButton01.hidden = false;
                    muteButton02.hidden = true;
                }
                else
                {
                    muteButton01.hidden = true;
                    muteButton02.hidden = false;
                }
            };
        optionsGroup.Add (sfxButton);

        // Retry button
        UIButton retryButton = UIHelper.CreateButtonCenter("op-button-replay-01.png", "op-button-replay-03.png", 65, 0); 
        retryButton.onTouchUpInside += delegate(UIButton sender) {
            GameUI.ResetGame(true);
        };
        optionsGroup.Add (retryButton);

        // Menu button
        UIButton menuButton = UIHelper.CreateButtonCenter ("op-button-menu-01.png", "op-button-menu-03.png", 190, 0);
        menuButton.onTouchUpInside += delegate(UIButton sender) {
                Debug.Log ("MENU CLICK");
                // Invoke runs on scaled time, so the scale is restored to 1 before the delayed
                // ExitGame and destroy calls are scheduled.
                Time.timeScale = 1.0f;
                pauseButton.hidden = false;
                playButton.hidden = true;
                Invoke ("ExitGame", 0.4f); // Don't seem to be able to delay within a delegate
                // Fades out this panel; its Destroy step also calls MenuUI.menuUI.OptionsDestroy.
                OptionsThreeFade ();
           };
        optionsGroup.Add (menuButton);

        // Close button
        UIButton closeButton = UIHelper.CreateButtonCenter ("close-01.png", "close-02.png", 282, -82);
        closeButton.onTouchUpInside += delegate(UIButton sender) {
                Time.timeScale = 1.0f;
                pauseButton.hidden = false;
                playButton.hidden = true;
                OptionsThreeFade ();
            };
        optionsGroup.Add (closeButton);

        foreach (UISprite obj in optionsGroup)
        {
            obj.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
        }
    }
    
    public void OptionsThreeFade ()
    {
        foreach (UISprite obj in optionsGroup)
        {
            obj.alphaTo(1.0f, 0, Easing.Linear.easeIn);
        }
        Invoke("OptionsThreeDestroy", 1.0f);
    }
    
    public void OptionsThreeDestroy ()
    {
        inOptions = false;
        // clear buttons
        foreach (UISprite obj in optionsGroup)
        {
            obj.destroy();
        }
        optionsGroup.Clear();
        // After clearing its own sprites, this lets the menu finish its side of closing the
        // options view.
        MenuUI.menuUI.OptionsDestroy ();
    }
    
    // Options four screen (level select)
    public void OptionsFourScreen ()
    {
        // Screen four is the level-select panel, opened from the options icon drawn by
        // DrawButtonsInLevelSelect.
        optionScreenNum = 4;
        
        inOptions = true;
               // Freezes scaled time while the panel is open. The close and menu handlers set it
               // back to 1 before they schedule anything with Invoke.
               Time.timeScale = 0.0f;

        // Background image
        optionsGroup.Add (UIHelper.CreateImageCenter ("options-bg-3.png"));
        sfxBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -65, 0);
        sfxBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -65, 0);
        optionsGroup.Add (sfxBg1);
        optionsGroup.Add (sfxBg2);
        sfxBg1.hidden = (AudioHelper.sfxMute == false);
        sfxBg2.hidden = (AudioHelper.sfxMute == true);
        musicBg1 = UIHelper.CreateImageCenter("op-button-audio-bg-01.png", -190, 0);
        musicBg2 = UIHelper.CreateImageCenter("op-button-audio-bg-02.png", -190, 0);
        optionsGroup.Add (musicBg1);
        optionsGroup.Add (musicBg2);
        musicBg1.hidden = (AudioHelper.musicMute == false);
        musicBg2.hidden = (AudioHelper.musicMute == true);        

        // Music button
        UIButton musicButton = UIHelper.CreateButtonCenter ("op-button-audio-07.png", "op-button-audio-06.png", -192, 0);
        musicButton.onTouchUpInside += delegate(UIButton sender) {
                if (AudioHelper.musicMute)
                    AudioHelper.ResumeMusic();
                else
                    AudioHelper.MuteMusic();
                    
                musicBg1.hidden = (AudioHelper.musicMute == false);
                musicBg2.hidden = (AudioHelper.musicMute == true);

                if (AudioHelper.musicMute == false || AudioHelper.sfxMute == false)
                {
                    muteButton01.hidden = false;
                    muteButton02.hidden = true;
                }
                else
                {
                    muteButton01.hidden = true;
                    muteButton02.hidden = false;
                }
            };
        optionsGroup.Add (musicButton);

        // SFX button
        UIButton sfxButton = UIHelper.CreateButtonCenter ("op-button-audio-08.png", "op-button-audio-05.png", -67, 0);
        sfxButton.onTouchUpInside += delegate(UIButton sender) {
                if (AudioHelper.sfxMute)
                    AudioHelper.ResumeSfx();
                else
                    AudioHelper.MuteSfx();

                sfxBg1.hidden = (AudioHelper.sfxMute == false);
                sfxBg2.hidden = (AudioHelper.sfxMute == true);

                if (AudioHelper.musicMute == false || AudioHelper.sfxMute == false)
                {
                    muteButton01.hidden = false;
                    muteButton02.hidden = true;
                }
                else
                {
                    muteButton01.hidden = true;
                    muteButton02.hidden = false;
                }
            };
        optionsGroup.Add (sfxButton);

        // Retry button
        UIButton retryButton = UIHelper.CreateButtonCenter("op-button-replay-01.png", "op-button-replay-03.png", 65, 0); 
        retryButton.onTouchUpInside += delegate(UIButton sender) {
            GameUI.ResetGame(true);
        };
        optionsGroup.Add (retryButton);

        // Menu button
        UIButton menuButton = UIHelper.CreateButtonCenter ("op-button-menu-01.png", "op-button-menu-03.png", 190, 0);
        menuButton.onTouchUpInside += delegate(UIButton sender) {
                Debug.Log ("MENU CLICK");
                Time.timeScale = 1.0f;
                pauseButton.hidden = false;
                playButton.hidden = true;
                
                
                Invoke ("ExitGame", 0.4f);
                // Closes through screen one's fade, so OptionsOneDestroy tears this panel down one
                // second later.
                OptionsOneFade ();
            };
        optionsGroup.Add (menuButton);

        // Close button
        UIButton closeButton = UIHelper.CreateButtonCenter ("close-01.png", "close-02.png", 282, -82);
        closeButton.onTouchUpInside += delegate(UIButton sender) {
                Time.timeScale = 1.0f;
                pauseButton.hidden = false;
                playButton.hidden = true;
                OptionsOneFade ();
            };
        optionsGroup.Add (closeButton);
        
        // Fade in / fade out transition effect
        foreach (UISprite obj in optionsGroup)
        {
            obj.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
        }
    }
    
    public void OptionsFourFade ()
    {
        foreach (UISprite obj in optionsGroup)
        {
            obj.alphaTo(1.0f, 0, Easing.Linear.easeIn);
        }
        Invoke("OptionsThreeDestroy", 1.0f);
    }
    
    /// <summary>
    /// Does the same teardown as OptionsOneDestroy: clears inOptions, destroys every panel sprite
    /// and empties the list.
    /// </summary>
    public void OptionsFourDestroy ()
    {
        inOptions = false;
        foreach (UISprite obj in optionsGroup)
        {
            obj.destroy();
        }
        optionsGroup.Clear();
    }

    /// <summary>
    /// Called by name through Invoke. Resets the game state, then loads the levelSelect scene.
    /// </summary>
    private void ExitGame() {
        GameUI.ResetGame();
        
        Debug.Log ("Leaving");
        Application.LoadLevel ("levelSelect");
    }
}
