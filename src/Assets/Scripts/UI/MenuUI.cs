/*
 * Runs the front-end menu as a chain of timed screens: a splash, the title, a side screen, a
 * two-page options overlay, a four-digit cheat-code pad and a drag-to-rate dial. Each screen adds
 * its UIToolkit sprites to its own list and fades them in. On exit it fades them out, and an
 * Invoke destroys them one second later, after which the next screen is built or the levelSelect
 * scene is loaded. The static currentScreen records which screen the options overlay must rebuild
 * when it closes, and optionsFade tells each teardown to skip the scene load while options are
 * opening. The flags enableOptions, inOptions and finished gate the corner buttons that
 * DrawButtonsInMenu creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuUI : MonoBehaviour {

  /// <summary>
  /// Scene objects whose material alpha is stepped by AlphaInTitleScreen and AlphaOutTitleScreen.
  /// Only element 0's alpha decides when either ramp stops, and it is indexed directly, so the
  /// array needs at least one element.
  /// </summary>
  public GameObject[] goTitleScreenAlpha;
  public GameObject animTitle;
  public GameObject animTitle1;
  public GameObject animTitle2;
  /// <summary>
  /// Static, so it outlives scene loads. TitleScreenFade, SideScreen and CheatScreen set it, and
  /// OptionsDestroy reads it to choose the screen to rebuild after options close.
  /// </summary>
  public static Screens currentScreen = Screens.Title;
  public GameObject laser;
  /// <summary>
  /// Set by FadeAudio once a scene change is under way, after which the options corner button
  /// ignores taps. Start clears it because the static value survives scene loads.
  /// </summary>
  public static bool finished = false;
  bool goToOptions = false;
  /// <summary>
  /// Static handle to the most recent instance, assigned in Start.
  /// </summary>
  public static MenuUI menuUI = null;

  /// <summary>
  /// Static so it survives scene reloads: the splash appears only on the first start that is
  /// neither the CheatScreen scene nor a web build.
  /// </summary>
  static bool loaded = false;

  /// <summary>
  /// Found in Start and applied by TitleScreenFade so the title objects' alpha fade is rendered.
  /// specShader replaces it when the fade-in completes.
  /// </summary>
  private Shader transShader;
  public Shader specShader;

  /// <summary>
  /// True while a screen is being torn down to open options. Teardowns check it to skip loading
  /// levelSelect, fading music or building the side screen, and OptionsDestroy clears it.
  /// </summary>
  public bool optionsFade = false;

  /// <summary>
  /// Sprites per screen, faded and destroyed together. A sprite is only faded out and destroyed
  /// with its screen if it was added to that screen's list.
  /// </summary>
  public List<UISprite> splashGroup = new List<UISprite>();
  public List<UISprite> titleGroup = new List<UISprite>();
  public List<UISprite> sideGroup = new List<UISprite>();
  public List<UISprite> cheatGroup = new List<UISprite>();
  public List<UISprite> rateGroup = new List<UISprite>();
  /// <summary>
  /// The four entered digits. The value 11 marks an empty slot and also names its symbol image,
  /// "s-11.png".
  /// </summary>
  int[] cheatInput = new int[] { 11, 11, 11, 11 };
  public List<UISprite> optionsGroup = new List<UISprite>();
  bool inOptions = false;
  bool enableOptions = false;
  int optionScreenNum = 1;
  /// <summary>
  /// True while options page one is current. The return button sets it false until
  /// OptionsTwoDestroy sets it back, and while it is false the back corner button steps back a page
  /// instead of closing options.
  /// </summary>
  bool optionScreenDone = true;
  UIButton menu1Button;
  UIButton menu2Button;
  UIButton muteButton01;
  UIButton muteButton02;
  UIImage musicBg1;
  UIImage musicBg2;
  UIImage sfxBg1;
  UIImage sfxBg2;
  bool returnToPrev;
  /// <summary>
  /// Slot for the next digit, 0 to 3. CheatScreenChanged resets it to 0 in the same call in which
  /// it reaches 4, so the next tap never writes past the array.
  /// </summary>
  int cheatIndex = 0;
  int prevOption = 1;
  UIImage circlesInput;
  /// <summary>
  /// Digit overlays drawn at the same spots as the matching buttons; the index is the digit.
  /// </summary>
  UIImage[] numImages = new UIImage[10];
  UIImage circleBg;
  UIImage[] cheatSymbols = new UIImage[4];
  LineCircle lineCircle;
  /// <summary>
  /// Rate dial state: rating is the current value in 0 to 1, and pressRating and onPressed hold the
  /// rating and the angle captured when a drag began.
  /// </summary>
  float pressRating = 0.5f;
  float rating = 0.5f;
  float onPressed = 0.5f;

  public enum Screens {
    Title,
    FactionSelect,
    CheatScreen,
  };

  void Start() {
    // Loads saved data and sets up tracking half a second later rather than during Start.
    Invoke( "SetUpTrackingHelper", 0.5f );

    UIHelper.SetUpToolKits( new UIToolkit[] { GameObject.Find( "UIToolkit" ).GetComponent<UIToolkit>(),
                                              GameObject.Find( "UIToolkitBG" ).GetComponent<UIToolkit>() } );
    UIHelper.SetCurrentPlatform();
    menuUI = this;
    MenuUI.finished = false;
    // Picks the first screen. The CheatScreen scene opens the pad directly, a web build goes
    // straight to the title, and otherwise the splash is shown only while loaded is still false.
    if ( Application.loadedLevelName == "CheatScreen" ) {
      CheatScreen();
    } else
    if ( Application.isWebPlayer ) {
      TitleScreen();
    } else if ( !loaded ) {
      SplashScreen();
    } else {
      TitleScreen();
    }
    OptionsScreensUI.optionsScreensUI.DrawBorders( 0, true );

    // Assigned after the first screen is built; it is only used once TitleScreenFade runs, which
    // needs a tap or an options request.
    transShader = Shader.Find( "Transparent/Diffuse" );
  }

  private void SetUpTrackingHelper() {
    SaveHelper.LoadData();
    TrackingHelper.SetUp();
  }

  private void SplashScreen() {
    // Set first, so a later reload of this scene goes straight to the title.
    loaded = true;
    splashGroup.Add( UIHelper.CreateImageCenter( "game_logo.png" ) );
    splashGroup.Add( UIHelper.CreateImage( "lego_logo.png", 0, 100, UIHelper.Align.Bottom ) );
    splashGroup.Add( UIHelper.CreateImage( "selmelia-logo.png", 40, 40, UIHelper.Align.BottomLeft ) );
    Invoke( "SplashScreenFade", 0.1f );
  }

  /// <summary>
  /// Starts the logos' one-second fade-out and builds the title underneath at once; the logos are
  /// destroyed when the fade is over.
  /// </summary>
  void SplashScreenFade() {
    foreach ( UISprite sprite in splashGroup ) {
      // alphaTo takes the duration first and then the target alpha, so this fades to fully
      // transparent over one second.
      sprite.alphaTo( 1.0f, 0.0f, Easing.Linear.easeIn );
    }

    Invoke( "SplashScreenDestroy", 1.0f );

    TitleScreen();
  }

  void SplashScreenDestroy() {
    foreach ( UISprite sprite in splashGroup ) {
      sprite.destroy();
    }
  }

  /// <summary>
  /// Builds the title: it enables the options button, starts music track 3, picks the foreground
  /// for the platform, starts the scene-object alpha ramp and fades the sprites in. OptionsDestroy
  /// also rebuilds it when options were opened from the title.
  /// </summary>
  private void TitleScreen() {
    enableOptions = true;
    AudioHelper.SetUp();
    AudioHelper.PlayMusic( 3, true );

    UIHelper.SetCurrentPlatform();
    UIImage image;
    // On iPhone the iPhone foreground is used, and both animated title objects are moved by (0,
    // -0.45, 0.1).
    if ( UIHelper.platform == UIHelper.PlatformScales.iPhone ) {
      image = UIHelper.CreateImageCenter( "title-fg-iphone.png" );
      animTitle.transform.position += new Vector3( 0f, -0.45f, 0.1f );
      animTitle1.transform.position += new Vector3( 0f, -0.45f, 0.1f );
    } else {
      image = UIHelper.CreateImageCenter( "title-fg.png" );
    }
    titleGroup.Add( image );

    // Runs about 30 times a second, and each tick adds 0.01667 alpha, so a ramp from 0 to above 1
    // takes about 60 ticks, roughly two seconds.
    InvokeRepeating( "AlphaInTitleScreen", 0f, 0.03333f );

    // tap to play button
    UIButton playButton = UIHelper.CreateButtonCenter( "titleScreenButton-03.png", "titleScreenButton-04.png" );
    titleGroup.Add( playButton );
    // Disabling the button first keeps a second tap from starting the fade twice.
    playButton.onTouchUpInside += delegate( UIButton sender ) {
      playButton.disabled = true;
      TitleScreenFade();
    };

    OptionsScreensUI.optionsScreensUI.DrawBorders( 0, true );

    foreach ( UISprite uiSprite in titleGroup ) {
      // alphaFromTo takes duration, start alpha and end alpha, so this is a one-second fade from 0
      // to 1.
      uiSprite.alphaFromTo( 1f, 0.0f, 1.0f, Easing.Linear.easeIn );
    }
  }

  /// <summary>
  /// Leaves the title. currentScreen becomes FactionSelect even when options are opening, so
  /// closing options rebuilds the side screen rather than the title.
  /// </summary>
  private void TitleScreenFade() {
    enableOptions = false;
    MenuUI.currentScreen = Screens.FactionSelect;
    // The fade-in ramp is cancelled so it cannot keep raising alpha while AlphaOutTitleScreen
    // lowers it.
    CancelInvoke( "AlphaInTitleScreen" );

    foreach ( GameObject go in goTitleScreenAlpha ) {
      // Replaces the specShader set at the end of the fade-in with the transparent shader, so the
      // falling alpha is visible.
      go.renderer.material.shader = transShader;
    }
    laser.renderer.material.shader = transShader;
    InvokeRepeating( "AlphaOutTitleScreen", 0f, 0.03333f );

    foreach ( UISprite uiSprite in titleGroup ) {
      uiSprite.alphaTo( 1f, 0.0f, Easing.Linear.easeIn );
    }

    // The teardown runs after one second, while AlphaOutTitleScreen needs about two seconds to
    // reach 0. The null checks in that ramp cover objects destroyed before it ends.
    Invoke( "TitleScreenDestroy", 1.0f );
  }

  /// <summary>
  /// Swaps the title borders for style 2, creates the corner buttons, makes the overlay camera
  /// orthographic at depth 0, and destroys the animated title objects, laser, explosion and title
  /// sprites.
  /// </summary>
  private void TitleScreenDestroy() {
    OptionsScreensUI.optionsScreensUI.DestroyBorders();
    OptionsScreensUI.optionsScreensUI.DrawBorders( 2, true );
    DrawButtonsInMenu();

    GameObject.Find( "Overlay Camera" ).camera.orthographic = true;
    GameObject.Find( "Overlay Camera" ).camera.depth = 0;

    animTitle.animation.Stop();
    animTitle1.animation.Stop();
    UnityEngine.Object.Destroy( animTitle );
    UnityEngine.Object.Destroy( animTitle1 );
    UnityEngine.Object.Destroy( animTitle2 );
    UnityEngine.Object.Destroy( laser );
    UnityEngine.Object.Destroy( GameObject.Find( "TitleScreenExplosion" ) );

    foreach ( UISprite uiSprite in titleGroup ) {
      uiSprite.destroy();
    }
    titleGroup.Clear();

    // When options are opening, FadeToOptions has already queued OptionsScreen, so the side screen
    // is not built.
    if ( !optionsFade ) {
      SideScreen();
    }
  }

  /// <summary>
  /// Raises the alpha of every title object by 0.01667 on each tick. Once element 0 passes 1, it
  /// snaps them all to opaque white, switches them to specShader with shininess 0.4 and stops its
  /// own repeat.
  /// </summary>
  private void AlphaInTitleScreen() {
    foreach ( GameObject go in goTitleScreenAlpha ) {
      if ( go != null ) {
        go.renderer.material.color += new Color( 0f, 0f, 0f, 0.03333f / 2.0f );
      }
    }
    if ( goTitleScreenAlpha[ 0 ] != null ) {
      if ( goTitleScreenAlpha[ 0 ].renderer.material.color.a > 1f ) {
        foreach ( GameObject go in goTitleScreenAlpha ) {
          go.renderer.material.color = new Color( 1f, 1f, 1f, 1f );
          go.renderer.material.SetFloat( "_Shininess", 0.4f );
          go.renderer.material.shader = specShader;
          go.renderer.material.SetFloat( "_Shininess", 0.4f );
        }
        CancelInvoke( "AlphaInTitleScreen" );
      }
    }
  }

  /// <summary>
  /// Mirror of the fade-in. It lowers alpha on the title objects and the laser each tick, and once
  /// element 0 drops below 0 (about 61 ticks from 1.0) it hides their renderers and stops
  /// repeating.
  /// </summary>
  private void AlphaOutTitleScreen() {
    foreach ( GameObject go in goTitleScreenAlpha ) {
      if ( go != null ) {
        go.renderer.material.color -= new Color( 0f, 0f, 0f, 0.03333f / 2.0f );
      }
    }
    if ( laser != null ) {
      laser.renderer.material.color -= new Color( 0f, 0f, 0f, 0.03333f / 2.0f );
    }
    if ( goTitleScreenAlpha[ 0 ] != null ) {
      if ( goTitleScreenAlpha[ 0 ].renderer.material.color.a < 0f ) {
        foreach ( GameObject go in goTitleScreenAlpha ) {
          go.renderer.material.color = new Color( 1f, 1f, 1f, 0f );
          go.renderer.enabled = false;
        }
        CancelInvoke( "AlphaOutTitleScreen" );
      }
    }
  }

  /// <summary>
  /// Shows the side screen: it enables the options button, adds the two logos (scaled to 0.8 on
  /// iPhone), tweens in the HighlightCharacterUI chunks and fades the logos in over one second.
  /// </summary>
  private void SideScreen() {
    enableOptions = true;
    MenuUI.currentScreen = Screens.FactionSelect;

    UISprite uiTopLogo = UIHelper.CreateImage( "lego-logo-01.png", UIHelper.Align.Bottom );
    UISprite uiBottomLogo = UIHelper.CreateImage( "swbo-logo-01.png", UIHelper.Align.Top );
    if ( UIHelper.platform == UIHelper.PlatformScales.iPhone ) {
      UIHelper.ScaleElementRel( uiTopLogo, 0.8f );
      UIHelper.ScaleElementRel( uiBottomLogo, 0.8f );
    }

    sideGroup.Add( uiTopLogo );
    sideGroup.Add( uiBottomLogo );

    // HighlightCharacterUI must sit on the same GameObject; FadeToOptions calls the matching
    // TweenOutChunks.
    GetComponent<HighlightCharacterUI>().TweenInChunks();

    foreach ( UISprite uiSprite in sideGroup ) {
      uiSprite.alphaFromTo( 1f, 0.0f, 1.0f, Easing.Linear.easeIn );
    }
  }

  /// <summary>
  /// Disables the options button and waits one second before fading the side screen out.
  /// </summary>
  public void SideScreenFadeStart() {
    enableOptions = false;
    Invoke( "SideScreenFade", 1f );
  }

  private void SideScreenFade() {
    // Only a real exit fades the music and spawns the BlackOut prefab at the origin; an options
    // transition keeps the audio playing.
    if ( !optionsFade ) {
      InvokeRepeating( "FadeAudio", 0.0333f, 0.0333f );
      GameObject blackoutObj = Instantiate( Resources.Load( "BlackOut" ) ) as GameObject;
      GreyFade greyFade = blackoutObj.GetComponent<GreyFade>();
      greyFade.transform.position = Vector3.zero;
      greyFade.HideObj();

      greyFade.StartFadeInObj();
    }

    foreach ( UISprite uiSprite in sideGroup ) {
      uiSprite.alphaTo( 1f, 0.0f, Easing.Linear.easeIn );
    }

    Invoke( "SideScreenDestroy", 1.0f );
  }

  private void SideScreenDestroy() {
    foreach ( UISprite uiSprite in sideGroup ) {
      uiSprite.destroy();
    }
    sideGroup.Clear();
    // With options opening, the sprites are destroyed but the scene stays loaded.
    if ( !optionsFade ) {
      UIHelper.useDefault = true;
      Application.LoadLevel( "levelSelect" );
    }
  }

  /// <summary>
  /// Creates two toggled pairs of corner buttons anchored top-right, with only one of each pair
  /// visible at a time: mute/unmute, and options/back.
  /// </summary>
  public void DrawButtonsInMenu() {
    // Platforms other than Web, iPad and iPhone keep (1, 1) for every button. On iPad and iPhone
    // the mute pair is placed at (-100, -100) from the anchor.
    Vector2 optionsCoord = Vector2.one;
    Vector2 muteCoord = Vector2.one;
    Vector2 playCoord = Vector2.one;

    if ( UIHelper.platform == UIHelper.PlatformScales.Web ) {
      playCoord = new Vector2( 60, 65 );
      optionsCoord = new Vector2( 15, 65 );
      muteCoord = new Vector2( 60, 20 );
    } else if ( UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone ) {
      playCoord = new Vector2( 60, 65 );
      optionsCoord = new Vector2( 30, 30 );
      muteCoord = new Vector2( -100, -100 );
    }

    muteButton01 = UIHelper.CreateButton( "mute-01.png", "mute-02.png", ( int )muteCoord.x, ( int )muteCoord.y, UIHelper.Align.TopRight );
    muteButton02 = UIHelper.CreateButton( "mute-03.png", "mute-04.png", ( int )muteCoord.x, ( int )muteCoord.y, UIHelper.Align.TopRight );

    // The inOptions check guards the options backgrounds, which exist only after OptionsScreen has
    // built them.
    muteButton01.onTouchUpInside += delegate( UIButton sender ) {
      Debug.Log( "Muting" );
      AudioHelper.MuteSfx();
      AudioHelper.MuteMusic();

      muteButton01.hidden = true;
      muteButton02.hidden = false;
      if ( inOptions ) {
        musicBg1.hidden = false;
        musicBg2.hidden = true;
        sfxBg1.hidden = false;
        sfxBg2.hidden = true;
      }
    };

    muteButton02.onTouchUpInside += delegate( UIButton sender ) {
      Debug.Log( "Resuming" );
      AudioHelper.ResumeSfx();
      AudioHelper.ResumeMusic();

      muteButton01.hidden = false;
      muteButton02.hidden = true;
      if ( inOptions ) {
        musicBg1.hidden = true;
        musicBg2.hidden = false;
        sfxBg1.hidden = true;
        sfxBg2.hidden = false;
      }
    };

    // The unmute image shows only when both music and sfx are muted; any audible channel shows the
    // mute image. The option toggles reuse this rule.
    if ( !AudioHelper.musicMute || !AudioHelper.sfxMute ) {
      muteButton01.hidden = false;
      muteButton02.hidden = true;
    } else {
      muteButton01.hidden = true;
      muteButton02.hidden = false;
    }

    // Both buttons of this pair use optionsCoord, and iPhone gets the large images.
    if ( UIHelper.platform == UIHelper.PlatformScales.iPhone ) {
      menu2Button = UIHelper.CreateButton( "play-01-large.png", "play-02-large.png",
                                           ( int )optionsCoord.x, ( int )optionsCoord.y, UIHelper.Align.TopRight );
      menu1Button = UIHelper.CreateButton( "options-01-large.png", "options-02-large.png",
                                           ( int )optionsCoord.x, ( int )optionsCoord.y, UIHelper.Align.TopRight );
    } else {
      menu2Button = UIHelper.CreateButton( "play-01.png", "play-02.png", ( int )optionsCoord.x, ( int )optionsCoord.y, UIHelper.Align.TopRight );
      menu1Button = UIHelper.CreateButton( "options-01.png", "options-02.png",
                                           ( int )optionsCoord.x, ( int )optionsCoord.y, UIHelper.Align.TopRight );
    }
    // Ignored once a scene change has begun (finished) or while a screen is mid-transition
    // (enableOptions false).
    menu1Button.onTouchUpInside += delegate( UIButton sender ) {
      if ( !MenuUI.finished && enableOptions ) {
        menu1Button.hidden = true;
        menu2Button.hidden = false;
        FadeToOptions();
      }
    };

    // Acts as back only while options are shown. On page two it fades back to page one; on page
    // one it closes options, and the restored screen re-enables the options button.
    menu2Button.onTouchUpInside += delegate( UIButton sender ) {
      if ( inOptions ) {
        if ( optionScreenDone == false ) {
          OptionsTwoFade();
        } else {
          menu1Button.hidden = false;
          menu2Button.hidden = true;
          OptionsScreenFade();
          enableOptions = false;
        }
      }
    };

    menu1Button.hidden = false;
    menu2Button.hidden = true;
  }

  /// <summary>
  /// Fades out whichever screen currentScreen names without loading a scene, then builds options
  /// page one one second later, matching the teardown delay.
  /// </summary>
  public void FadeToOptions() {
    optionsFade = true;
    if ( MenuUI.currentScreen == Screens.Title ) {
      TitleScreenFade();
    } else if ( MenuUI.currentScreen == Screens.FactionSelect ) {
      // The side screen's chunks are tweened out here because SideScreenFade itself does not do
      // it.
      GetComponent<HighlightCharacterUI>().TweenOutChunks();
      SideScreenFade();
    } else if ( MenuUI.currentScreen == Screens.CheatScreen ) {
      CheatScreenFade();
    }
    Invoke( "OptionsScreen", 1.0f );
  }


  // Options Screen 1
  private void OptionsScreen() {
    // Page one holds the music and sfx toggles, a button to page two and a close button, all
    // fading in over half a second.
    optionScreenDone = true;
    optionScreenNum = 1;
    inOptions = true;

    optionsGroup.Add( UIHelper.CreateImageCenter( "options-bg-1.png" ) );

    sfxBg1 = UIHelper.CreateImageCenter( "op-button-audio-bg-01.png", 5, 0 );
    sfxBg2 = UIHelper.CreateImageCenter( "op-button-audio-bg-02.png", 5, 0 );
    optionsGroup.Add( sfxBg1 );
    optionsGroup.Add( sfxBg2 );
    // For each channel, Bg1 is shown while muted and Bg2 while audible.
    sfxBg1.hidden = !AudioHelper.sfxMute;
    sfxBg2.hidden = AudioHelper.sfxMute;

    musicBg1 = UIHelper.CreateImageCenter( "op-button-audio-bg-01.png", -125, 0 );
    musicBg2 = UIHelper.CreateImageCenter( "op-button-audio-bg-02.png", -125, 0 );
    optionsGroup.Add( musicBg1 );
    optionsGroup.Add( musicBg2 );
    musicBg1.hidden = !AudioHelper.musicMute;
    musicBg2.hidden = AudioHelper.musicMute;

    UIButton musicButton = UIHelper.CreateButtonCenter( "op-button-audio-07.png", "op-button-audio-06.png", -127, 0 );
    musicButton.onTouchUpInside += delegate( UIButton sender ) {
      if ( AudioHelper.musicMute ) {
        AudioHelper.ResumeMusic();
      } else {
        AudioHelper.MuteMusic();
      }
      // After a toggle, the backgrounds and the corner mute pair are re-read from AudioHelper
      // rather than flipped, so they match mutes made from the corner button.
      musicBg1.hidden = !AudioHelper.musicMute;
      musicBg2.hidden = AudioHelper.musicMute;

      if ( !AudioHelper.musicMute || !AudioHelper.sfxMute ) {
        muteButton01.hidden = false;
        muteButton02.hidden = true;
      } else {
        muteButton01.hidden = true;
        muteButton02.hidden = false;
      }
    };
    optionsGroup.Add( musicButton );

    UIButton sfxButton = UIHelper.CreateButtonCenter( "op-button-audio-08.png", "op-button-audio-05.png", 3, 0 );
    sfxButton.onTouchUpInside += delegate( UIButton sender ) {
      if ( AudioHelper.sfxMute ) {
        AudioHelper.ResumeSfx();
      } else {
        AudioHelper.MuteSfx();
      }
      sfxBg1.hidden = !AudioHelper.sfxMute;
      sfxBg2.hidden = AudioHelper.sfxMute;
      if ( !AudioHelper.musicMute || !AudioHelper.sfxMute ) {
        muteButton01.hidden = false;
        muteButton02.hidden = true;
      } else {
        muteButton01.hidden = true;
        muteButton02.hidden = false;
      }
    };
    optionsGroup.Add( sfxButton );

    UIButton continueButton = UIHelper.CreateButtonCenter( "op-button-return-01.png", "op-button-return-04.png", 130, 0 );
    // Setting optionScreenDone to false makes OptionsDestroy build page two instead of leaving
    // options.
    continueButton.onTouchUpInside += delegate( UIButton sender ) {
      optionScreenDone = false;
      OptionsScreenFade();
    };
    optionsGroup.Add( continueButton );

    UIButton closeButton;
    int hackToPortPhone = 0;
    if ( UIHelper.platform == UIHelper.PlatformScales.iPhone ) {
      closeButton = UIHelper.CreateButtonCenter( "close-01-large.png", "close-02-large.png", 235 + hackToPortPhone, -84 );
    } else {
      closeButton = UIHelper.CreateButtonCenter( "close-01.png", "close-02.png", 225 + hackToPortPhone, -82 );
    }
    // Close restores the options image on the corner pair. optionScreenDone stays true, so
    // OptionsDestroy rebuilds the earlier screen.
    closeButton.onTouchUpInside += delegate( UIButton sender ) {
      menu1Button.hidden = false;
      menu2Button.hidden = true;
      OptionsScreenFade();
    };
    optionsGroup.Add( closeButton );

    foreach ( UISprite uiSprite in optionsGroup ) {
      uiSprite.alphaFromTo( 0.5f, 0.0f, 1.0f, Easing.Linear.easeIn );
    }
    // inOptions is already true; this sets it again once the fade-in ends.
    Invoke( "InOptions", 1f );
  }

  private void InOptions() {
    inOptions = true;
  }

  private void OptionsScreenFade() {
    foreach ( UISprite uiSprite in optionsGroup ) {
      uiSprite.alphaTo( 0.5f, 0.0f, Easing.Linear.easeIn );
    }
    Invoke( "OptionsDestroy", 1.0f );
  }

  /// <summary>
  /// Destroys the current options sprites. It then either builds page two, or clears inOptions and
  /// optionsFade and rebuilds the screen named by currentScreen, so that screen's later exit loads
  /// levelSelect again.
  /// </summary>
  public void OptionsDestroy() {
    foreach ( UISprite uiSprite in optionsGroup ) {
      uiSprite.destroy();
    }
    optionsGroup.Clear();
    if ( !optionScreenDone ) {
      OptionsTwoScreen();
    } else {
      inOptions = false;
      Debug.Log( "OptionsDestroy" + MenuUI.currentScreen.ToString() );

      optionsFade = false;
      if ( MenuUI.currentScreen == Screens.Title ) {
        TitleScreen();
      } else if ( MenuUI.currentScreen == Screens.FactionSelect ) {
        Debug.Log( "SideScreenStart" );
        SideScreen();
      } else if ( MenuUI.currentScreen == Screens.CheatScreen ) {
        Debug.Log( "CheatScreenStart" );
        CheatScreen();
      }
    }
  }

  // Options Screen 2
  private void OptionsTwoScreen() {
    // Page two asks a yes/no question and both answers fade back to page one. Yes also deletes the
    // save data and refreshes the progress circles.
    inOptions = true;
    optionScreenNum = 2;
    returnToPrev = false;

    optionsGroup.Add( UIHelper.CreateImageCenter( "options-bg-2.png" ) );
    optionsGroup.Add( UIHelper.CreateImageCenter( "op-button-return-03.png", 0, -60 ) );
    optionsGroup.Add( UIHelper.CreateImageCenter( "op-q-mark-01.png", 0, -150 ) );

    UIButton noButton = UIHelper.CreateButtonCenter( "op-button-no-01.png", "op-button-no-03.png", -65, 60 );
    noButton.onTouchUpInside += delegate( UIButton sender ) {
      returnToPrev = true;
      OptionsTwoFade();
    };
    optionsGroup.Add( noButton );

    UIButton yesButton = UIHelper.CreateButtonCenter( "op-button-yes-01.png", "op-button-yes-03.png", 65, 60 );
    yesButton.onTouchUpInside += delegate( UIButton sender ) {
      returnToPrev = true;
      OptionsTwoFade();

      SaveHelper.DeleteSaveData();
      // Needs at least two selectableChunks, each carrying a GameProgressUI.
      GetComponent<HighlightCharacterUI>().selectableChunks[0].GetComponent<GameProgressUI>().UpdateCircle();
      GetComponent<HighlightCharacterUI>().selectableChunks[1].GetComponent<GameProgressUI>().UpdateCircle();
    };
    optionsGroup.Add( yesButton );

    foreach ( UISprite uiSprite in optionsGroup ) {
      uiSprite.alphaFromTo( 0.5f, 0.0f, 1.0f, Easing.Linear.easeIn );
    }
  }

  /// <summary>
  /// Fades page two out over one second; OptionsTwoDestroy then rebuilds page one.
  /// </summary>
  private void OptionsTwoFade() {
    foreach ( UISprite uiSprite in optionsGroup ) {
      uiSprite.alphaTo( 1f, 0.0f, Easing.Linear.easeIn );
    }
    Invoke( "OptionsTwoDestroy", 1.0f );
  }

  /// <summary>
  /// Returns to page one with optionScreenDone true, so the next close leaves options.
  /// </summary>
  private void OptionsTwoDestroy() {
    foreach ( UISprite uiSprite in optionsGroup ) {
      uiSprite.destroy();
    }
    optionsGroup.Clear();
    optionScreenDone = true;
    OptionsScreen();
  }

  // Cheat Screen
  private void CheatScreen() {
    // Builds the code pad: ten digit buttons on a ring, a hidden overlay per digit, four slot
    // symbols and a character circle that tweens in. The options button is enabled after one
    // second.
    MenuUI.currentScreen = Screens.CheatScreen;
    GameObject.Find( "Overlay Camera" ).camera.depth = 2;
    cheatGroup.Add( UIHelper.CreateImageCenter( "circle-menu-close.png", -165, -170 ) );
    cheatGroup.Add( UIHelper.CreateImageCenter( "circle-menu.png" ) );
    cheatGroup.Add( UIHelper.CreateImageCenter( "circle-outline.png" ) );

    UIButton closeButton = UIHelper.CreateButtonCenter( "close-01.png", "close-02.png", -250, -233 );
    if ( UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone ) {
      // On iPad and iPhone the close button's touch area is enlarged with offsets of 20.
      closeButton.normalTouchOffsets = new UIEdgeOffsets( 20 );
    }
    cheatGroup.Add( closeButton );
    closeButton.onTouchUpInside += delegate( UIButton sender ) {
      CheatScreenFade();
    };

    // 0 and 5 sit on the vertical axis at y -195 and 195, 1 to 4 on the positive-x side and 6 to 9
    // on the negative-x side, each at the same spot as its overlay.
    UIButton colorZero = UIHelper.CreateButtonCenter( "cheat-button-00.png", "cheat-button-num-00.png", 0, -195 );
    UIButton colorNine = UIHelper.CreateButtonCenter( "cheat-button-09.png", "cheat-button-num-09.png", -115, -155 );
    UIButton colorEight = UIHelper.CreateButtonCenter( "cheat-button-08.png", "cheat-button-num-08.png", -185, -60 );
    UIButton colorSeven = UIHelper.CreateButtonCenter( "cheat-button-07.png", "cheat-button-num-07.png", -185, 60 );
    UIButton colorSix = UIHelper.CreateButtonCenter( "cheat-button-06.png", "cheat-button-num-06.png", -115, 155 );
    UIButton colorFive = UIHelper.CreateButtonCenter( "cheat-button-05.png", "cheat-button-num-05.png", 0, 195 );
    UIButton colorOne = UIHelper.CreateButtonCenter( "cheat-button-01.png", "cheat-button-num-01.png", 115, -155 );
    UIButton colorTwo = UIHelper.CreateButtonCenter( "cheat-button-02.png", "cheat-button-num-02.png", 185, -60 );
    UIButton colorThree = UIHelper.CreateButtonCenter( "cheat-button-03.png", "cheat-button-num-03.png", 185, 60 );
    UIButton colorFour = UIHelper.CreateButtonCenter( "cheat-button-04.png", "cheat-button-num-04.png", 115, 155 );

    numImages[ 0 ] = UIHelper.CreateImageCenter( "cheat-button-num-00.png", 0, -195 );
    numImages[ 1 ] = UIHelper.CreateImageCenter( "cheat-button-num-01.png", 115, -155 );
    numImages[ 2 ] = UIHelper.CreateImageCenter( "cheat-button-num-02.png", 185, -60 );
    numImages[ 3 ] = UIHelper.CreateImageCenter( "cheat-button-num-03.png", 185, 60 );
    numImages[ 4 ] = UIHelper.CreateImageCenter( "cheat-button-num-04.png", 115, 155 );
    numImages[ 5 ] = UIHelper.CreateImageCenter( "cheat-button-num-05.png", 0, 195 );
    numImages[ 6 ] = UIHelper.CreateImageCenter( "cheat-button-num-06.png", -115, 155 );
    numImages[ 7 ] = UIHelper.CreateImageCenter( "cheat-button-num-07.png", -185, 60 );
    numImages[ 8 ] = UIHelper.CreateImageCenter( "cheat-button-num-08.png", -185, -60 );
    numImages[ 9 ] = UIHelper.CreateImageCenter( "cheat-button-num-09.png", -115, -155 );

    cheatGroup.Add( colorZero );
    cheatGroup.Add( colorOne );
    cheatGroup.Add( colorTwo );
    cheatGroup.Add( colorThree );
    cheatGroup.Add( colorFour );
    cheatGroup.Add( colorFive );
    cheatGroup.Add( colorSix );
    cheatGroup.Add( colorSeven );
    cheatGroup.Add( colorEight );
    cheatGroup.Add( colorNine );


    // Each digit handler writes into the current slot, advances cheatIndex, redraws through
    // CheatScreenChanged and flashes its overlay from alpha 1 to 0 over four seconds.
    colorZero.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 0;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 0 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorOne.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 1;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 1 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorTwo.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 2;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 2 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorThree.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 3;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 3 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorFour.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 4;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 4 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorFive.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 5;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 5 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorSix.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 6;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 6 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorSeven.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 7;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 7 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorEight.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 8;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 8 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };

    colorNine.onTouchUpInside += delegate( UIButton sender ) {
      cheatInput[ cheatIndex ] = 9;
      cheatIndex++;
      CheatScreenChanged();
      numImages[ 9 ].alphaFromTo( 4f, 1, 0, Easing.Linear.easeIn );
    };


    // This fade-in covers only the sprites added so far. circleBg, circlesInput, the overlays and
    // the symbols are added below it.
    foreach ( UISprite uiSprite in cheatGroup ) {
      uiSprite.alphaFromTo( 1f, 0.0f, 1f, Easing.Linear.easeIn );
    }

    circleBg = UIHelper.CreateImageCenter( "cheat-circle-locked.png", 0, 0, 1 );
    circlesInput = UIHelper.CreateImageCenter( "cheat-input-blue.png", 5, 86, 1 );

    cheatGroup.Add( circleBg );
    cheatGroup.Add( circlesInput );

    for ( int j = 0; j < 10; j++ ) {
      cheatGroup.Add( numImages[ j ] );
      // A one-second tween from 0 to 0 keeps each overlay hidden until its digit is tapped.
      numImages[ j ].alphaFromTo( 1f, 0f, 0f, Easing.Linear.easeIn );
    }

    // Symbols show the current slot values, with 11 for an empty slot; the values persist when the
    // pad is rebuilt after options.
    cheatSymbols[ 0 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 0 ] + ".png", -45, 83, 1 );
    cheatSymbols[ 1 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 1 ] + ".png", -15, 83, 1 );
    cheatSymbols[ 2 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 2 ] + ".png", 15, 83, 1 );
    cheatSymbols[ 3 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 3 ] + ".png", 45, 83, 1 );

    cheatGroup.Add( cheatSymbols[ 0 ] );
    cheatGroup.Add( cheatSymbols[ 1 ] );
    cheatGroup.Add( cheatSymbols[ 2 ] );
    cheatGroup.Add( cheatSymbols[ 3 ] );

    // Gets character circle
    GameObject CharCircle;
    // The faction picks the prefab. The circle is named MinifigCircle because CheatScreenFade and
    // RateScreenFade look it up by that name.
    if ( InputHelper.inputFaction == ShipSprite.Faction.Jedi ) {
      CharCircle = Instantiate(
          Resources.Load( "CharacterPrefabs/Circles/AnakinKidCircle" ) ) as GameObject;
    } else {
      CharCircle = Instantiate(
          Resources.Load( "CharacterPrefabs/Circles/DarthMaulCircle" ) ) as GameObject;
    }
    CharCircle.name = "MinifigCircle";
    // The OverUI layer is set on the root and on every child renderer's object.
    CharCircle.layer = LayerMask.NameToLayer( "OverUI" );
    foreach ( Renderer childRenderer in CharCircle.GetComponentsInChildren<Renderer>() ) {
      childRenderer.gameObject.layer = LayerMask.NameToLayer( "OverUI" );
    }
    CharCircle.transform.position = new Vector3( -0.7980433f, 3.594513f, -12.21682f );
    CharCircle.transform.localScale = new Vector3( 1.5f, 1.5f, 1.5f );

    // Starts at z -12.2 and tweens toward z -3; CheatScreenFade tweens it back to z -11.
    CharCircle.GetComponent<MinifigCircleUI>().TweenTo( new Vector3( 0.5f, 3.3f, -3.0f ) );
    // Enabling options only after one second keeps them from opening while the pad is still fading
    // in.
    Invoke( "EnableMenuButton", 1f );
  }

  private void EnableMenuButton() {
    Debug.Log( "EnableOptionsClick" );
    enableOptions = true;
  }

  /// <summary>
  /// Redraws the four slot symbols after each digit. When the fourth digit arrives, the code is
  /// scored first, so the slots show empty again.
  /// </summary>
  private void CheatScreenChanged() {
    Debug.Log( "Chanhged" );
    // Checks to see if the cheat code has been filled in
    if ( cheatIndex > 3 ) {
      // Digits 3, 0, 7, 2 give 3072; a leading zero folds in, so 0, 4, 1, 5 gives 415.
      int cheatCode = 1000 * cheatInput[ 0 ] + 100 * cheatInput[ 1 ] + 10 * cheatInput[ 2 ] + 1 * cheatInput[ 3 ];
      cheatGroup.Remove( circleBg );
      cheatGroup.Remove( circlesInput );

      circlesInput.destroy();
      circleBg.destroy();

      // The circle becomes the image whose name CheckCheatCode returns for this code, and
      // circlesInput is recreated after it.
      circleBg = UIHelper.CreateImageCenter( CheatHelper.CheckCheatCode( cheatCode ), 0, 0, 1 );
      circlesInput = UIHelper.CreateImageCenter( "cheat-input-blue.png", 5, 86, 1 );
      cheatGroup.Add( circleBg );
      cheatGroup.Add( circlesInput );

      cheatInput[ 0 ] = 11;
      cheatInput[ 1 ] = 11;
      cheatInput[ 2 ] = 11;
      cheatInput[ 3 ] = 11;
      cheatIndex = 0;
    }

    // The old symbols leave cheatGroup before being destroyed, so a later fade or teardown does
    // not touch them.
    cheatGroup.Remove( cheatSymbols[ 0 ] );
    cheatGroup.Remove( cheatSymbols[ 1 ] );
    cheatGroup.Remove( cheatSymbols[ 2 ] );
    cheatGroup.Remove( cheatSymbols[ 3 ] );


    cheatSymbols[ 0 ].destroy();
    cheatSymbols[ 1 ].destroy();
    cheatSymbols[ 2 ].destroy();
    cheatSymbols[ 3 ].destroy();

    cheatSymbols[ 0 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 0 ] + ".png", -45, 83, 1 );
    cheatSymbols[ 1 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 1 ] + ".png", -15, 83, 1 );
    cheatSymbols[ 2 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 2 ] + ".png", 15, 83, 1 );
    cheatSymbols[ 3 ] = UIHelper.CreateImageCenter( "s-" + cheatInput[ 3 ] + ".png", 45, 83, 1 );

    cheatGroup.Add( cheatSymbols[ 0 ] );
    cheatGroup.Add( cheatSymbols[ 1 ] );
    cheatGroup.Add( cheatSymbols[ 2 ] );
    cheatGroup.Add( cheatSymbols[ 3 ] );

    Debug.Log( "Got Here" );
  }

  /// <summary>
  /// Fades the pad, tweens the circle back to z -11 and schedules the teardown. Music fades only on
  /// a real exit.
  /// </summary>
  private void CheatScreenFade() {
    enableOptions = false;
    foreach ( UISprite uiSprite in cheatGroup ) {
      uiSprite.alphaTo( 1f, 0.0f, Easing.Linear.easeIn );
    }
    GameObject.Find( "MinifigCircle" ).GetComponent<MinifigCircleUI>().TweenTo( new Vector3( 0.5f, 3.3f, -11f ) );
    Invoke( "CheatScreenDestroy", 1.0f );

    if ( !optionsFade ) {
      InvokeRepeating( "FadeAudio", 0.0333f, 0.0333f );
    }
  }

  /// <summary>
  /// Unless options are opening, it loads levelSelect with UIHelper.useDefault set.
  /// </summary>
  private void CheatScreenDestroy() {
    Destroy( GameObject.Find( "MinifigCircle" ) );
    foreach ( UISprite uiSprite in cheatGroup ) {
      uiSprite.destroy();
    }
    cheatGroup.Clear();

    if ( !optionsFade ) {
      UIHelper.useDefault = true;
      Application.LoadLevel( "levelSelect" );
    }
  }

  /// <summary>
  /// Repeats every 0.0333 s with no CancelInvoke. Each tick passes 0.0333 × 3 / 2.5 ≈ 0.04 to
  /// FadeMusic and sets finished, so the options button stops responding.
  /// </summary>
  private void FadeAudio() {
    finished = true;
    AudioHelper.FadeMusic( 0.0333f * 3f / 2.5f );
  }


  // Rate Screen
  private void RateScreen() {
    // Turns the LineCircle on this object into a 128-segment ring drawn half full (endSegment 64,
    // matching the starting rating 0.5) and offset by (5, 0, 0). It then builds the panel and
    // polls drags at the fixed-timestep interval.
    lineCircle = GetComponent<LineCircle>();
    lineCircle.lengthOfLineRenderer = 128;
    lineCircle.endSegment = 64;
    lineCircle.startOffset = 32;
    lineCircle.posOffset = Vector3.left * -5;
    lineCircle.radiusModifier = 2.1f;
    lineCircle.lineWidth = 0.6f;
    lineCircle.SetUp();
    rateGroup.Add( UIHelper.CreateImageCenter( "circle-menu-close.png", -165, -170 ) );
    rateGroup.Add( UIHelper.CreateImageCenter( "circle-menu.png" ) );
    rateGroup.Add( UIHelper.CreateImageCenter( "circle-menu-rate.png" ) );

    UIButton closeButton;
    if ( UIHelper.platform == UIHelper.PlatformScales.iPhone ) {
      closeButton = UIHelper.CreateButtonCenter( "close-01-large.png", "close-02-large.png", -250, -233 );
    } else {
      closeButton = UIHelper.CreateButtonCenter( "close-01.png", "close-02.png", -250, -233 );
    }
    rateGroup.Add( closeButton );
    closeButton.onTouchUpInside += delegate( UIButton sender ) {
      RateScreenFade();
    };

    foreach ( UISprite uiSprite in rateGroup ) {
      uiSprite.alphaFromTo( 1f, 0.0f, 1f, Easing.Linear.easeIn );
    }
    InvokeRepeating( "RateScreenUpdate", 0f, Time.fixedDeltaTime );
  }

  private void RateScreenUpdate() {
    if ( Input.GetMouseButton( 0 ) ) {
      // Both points lie 10 units along camera rays, and their difference in the z-y plane gives
      // the touch direction around the screen centre.
      Vector3 refP = Camera.main.ScreenPointToRay( new Vector3( Screen.width / 2, Screen.height / 2 ) ).GetPoint( 10 );
      Vector3 touchP = Camera.main.ScreenPointToRay( Input.mousePosition ).GetPoint( 10 );
      Vector3 dif = refP - touchP;
      Vector2 dif2 = new Vector2( dif.z, dif.y ).normalized;
      // Atan2 / PI lies in -1 to 1, and (rot + 1) × 0.5 maps it to 0 to 1. The next step shifts it
      // a quarter turn with wrap, so 0.1 becomes 0.85 and 0.6 becomes 0.35.
      float rot = Mathf.Atan2( dif2.y, dif2.x ) / Mathf.PI;
      rot = ( rot + 1f ) * 0.5f;
      if ( rot < 0.25 ) {
        rot = rot + 3f / 4f;
      } else {
        rot = rot - 1f / 4f;
      }
      // A new press records the angle and the rating. A drag adds the angle change, so with
      // pressRating 0.5, onPressed 0.3 and rot 0.45, rating is 0.65 and endSegment is 128 × 0.65 =
      // 83.2.
      if ( Input.GetMouseButtonDown( 0 ) ) {
        onPressed = rot;
        pressRating = rating;
      } else {
        rating = pressRating + ( rot - onPressed );
        if ( rating > 1 ) {
          rating = 1;
        } else if ( rating < 0 ) {
          rating = 0;
        }
        lineCircle.endSegment = lineCircle.lengthOfLineRenderer * rating;
        lineCircle.UpdateCircle();
      }
    }
  }

  /// <summary>
  /// Cancels polling first, so drags stop changing the dial during the fade. MinifigCircle must
  /// exist when this runs.
  /// </summary>
  private void RateScreenFade() {
    CancelInvoke( "RateScreenUpdate" );
    GameObject.Find( "MinifigCircle" ).GetComponent<MinifigCircleUI>().TweenTo( new Vector3( 0.5f, 3.3f, -11f ) );
    foreach ( UISprite uiSprite in rateGroup ) {
      uiSprite.alphaTo( 1f, 0.0f, Easing.Linear.easeIn );
    }
    Invoke( "RateScreenDestroy", 1.0f );
  }

  /// <summary>
  /// Destroys the panel sprites and always loads levelSelect; no optionsFade check applies here.
  /// </summary>
  private void RateScreenDestroy() {
    foreach ( UISprite uiSprite in rateGroup ) {
      uiSprite.destroy();
    }
    Application.LoadLevel( "levelSelect" );
  }
}
