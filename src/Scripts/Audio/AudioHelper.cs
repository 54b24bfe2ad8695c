using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static audio registry. SetUp must run before any play, clip or music call, because the arrays
/// and bgMusic stay null until then.
/// </summary>
public class AudioHelper : MonoBehaviour
{

    public static bool sfxMute = false;
    public static bool musicMute = false;

    /// <summary>
    /// While true, GetRandomClipAndPlay skips the types in endOfLevelMuteTypes. Other types and
    /// PlayClip are not affected.
    /// </summary>
    public static bool levelOver = false;

    //The different sounds that the game contains
    public enum AudioType
    {
        Explosion,
        FireJedi,
        FireDarkSide,
        FireOther,
        Music,
        MouseClick,
        Invalid,
        PlanetUnreachable,
        LegoBuild,
        LegoLoose,
        TowerOpen,
        SpecialMine,
        SpecialLaser,
        SpecialWampa,
        SpecialShield,
        SpecialBlackHole
    }

    //Public Resouces
    public static AudioClip[] explosionEffects;
    public static AudioClip[] fireEffectsJedi;
    public static AudioClip[] fireEffectsDarkSide;
    public static AudioClip[] fireEffectsOther;
    public static AudioClip[] mouseClick;
    public static AudioClip[] invalid;
    public static AudioClip[] planetCantAttack;
    public static AudioClip[] legoBuild;
    public static AudioClip[] legoLoose;
    public static AudioClip[] towerOpen;

    public static AudioClip[] specialMine;
    public static AudioClip[] specialLaser;
    public static AudioClip[] specialWampa;
    public static AudioClip[] specialShield;
    public static AudioClip[] specialBlackHole;

    public static AudioClip[] music;
    public static AudioSource bgMusic;

    /// <summary>
    /// FireOther, UI and special-weapon sounds are not listed here, so they still play after the
    /// level ends.
    /// </summary>
    public static List<AudioType> endOfLevelMuteTypes = new List<AudioType>(){ AudioType.Explosion, AudioType.FireDarkSide, AudioType.FireJedi, AudioType.LegoBuild, AudioType.LegoLoose, AudioType.TowerOpen};

    //Public interface
    //Setup the resources if they are not already set up
    public static void SetUp()
    {
        SetUpMusic();
        SetUpEffectSounds();
        SetUpSpecialSounds();
        SetUpBrickSounds();
        SetUpUISounds();
    }

    private static void SetUpUISounds()
    {
        // Resources.Load paths are relative to a Resources folder. A missing asset, or one that is
        // not an AudioClip, becomes a null entry, and that null is later passed to playback.
        mouseClick = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/ButtonDown1") as AudioClip, Resources.Load("Audio/SoundEffectsUI/ButtonDown2") as AudioClip, Resources.Load("Audio/SoundEffectsUI/ButtonDown3") as AudioClip, Resources.Load("Audio/SoundEffectsUI/ButtonDown4") as AudioClip };
        invalid = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/Invalid1") as AudioClip, Resources.Load("Audio/SoundEffectsUI/Invalid2") as AudioClip, Resources.Load("Audio/SoundEffectsUI/Invalid3") as AudioClip, Resources.Load("Audio/SoundEffectsUI/Invalid4") as AudioClip };

        //Only has 1 clip for now
        planetCantAttack = new AudioClip[]{Resources.Load("Audio/SoundEffectsUI/No_planet_attack") as AudioClip};
    }

    private static void SetUpSpecialSounds()
    {
        //only one for now
        specialMine = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/SpecialWeaponMine") as AudioClip,  };
        // All five special weapons share one clip. Each array still needs at least one entry,
        // because GetRandomClip indexes into it.
        specialLaser = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/SpecialWeaponMine") as AudioClip, };
        specialShield = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/SpecialWeaponMine") as AudioClip, };
        specialWampa = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/SpecialWeaponMine") as AudioClip, };
        specialBlackHole = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/SpecialWeaponMine") as AudioClip, };
    }

    private static void SetUpBrickSounds()
    {
        legoBuild = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/BuildLego01") as AudioClip, Resources.Load("Audio/SoundEffectsUI/BuildLego02") as AudioClip, Resources.Load("Audio/SoundEffectsUI/BuildLego03") as AudioClip};
        legoLoose = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/LooseBricks01") as AudioClip, Resources.Load("Audio/SoundEffectsUI/LooseBricks02") as AudioClip, Resources.Load("Audio/SoundEffectsUI/LooseBricks03") as AudioClip};
        towerOpen = new AudioClip[] { Resources.Load("Audio/SoundEffectsUI/TowerDoorOpen01") as AudioClip, Resources.Load("Audio/SoundEffectsUI/TowerDoorOpen02") as AudioClip, Resources.Load("Audio/SoundEffectsUI/TowerDoorOpen03") as AudioClip};
    }

    /// <summary>
    /// PlayMusic(int) indexes music directly, so the order of the array defines each index: 0 loop,
    /// 1 win, 2 lose, 3 intro, 4 menu, 5 game win. Add new tracks at the end to keep existing
    /// indexes.
    /// </summary>
    private static void SetUpMusic()
    {
        //Set up the music source
        var bg = new GameObject("bgMusic");
        // Every call adds another object named bgMusic, and bgMusic then refers to the newest
        // source.
        bg.AddComponent(typeof(AudioSource));
        bgMusic = bg.GetComponent<AudioSource>();
        
        //Resources.Load is how we load audio, this array is returned based off of the type passed into the function
        music = new AudioClip[] { Resources.Load("Audio/Music/The Imperial March Loop") as AudioClip, Resources.Load("Audio/Music/MusicWin") as AudioClip, Resources.Load("Audio/Music/MusicLose") as AudioClip, Resources.Load("Audio/Music/MusicIntro") as AudioClip, Resources.Load("Audio/Music/MusicMenu") as AudioClip, Resources.Load("Audio/Music/MusicGameWin") as AudioClip };
    }

    private static void SetUpEffectSounds()
    {
        //Resources.Load is how we load audio, this array is returned based off of the type passed into the function
        fireEffectsJedi = new AudioClip[] { Resources.Load("Audio/SoundEffects/WeaponBlaster1") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster2") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster3") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster4") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster5") as AudioClip };
        fireEffectsDarkSide = new AudioClip[] { Resources.Load("Audio/SoundEffects/WeaponBlaster1") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster2") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster3") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster4") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster5") as AudioClip };
        fireEffectsOther = new AudioClip[] { Resources.Load("Audio/SoundEffects/WeaponBlaster1") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster2") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster3") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster4") as AudioClip, Resources.Load("Audio/SoundEffects/WeaponBlaster5") as AudioClip };
        explosionEffects = new AudioClip[] { Resources.Load("Audio/SoundEffects/Explosion1") as AudioClip, Resources.Load("Audio/SoundEffects/Explosion2") as AudioClip, Resources.Load("Audio/SoundEffects/Explosion3") as AudioClip };
    }

    //Returns a random audio clip of the passed into type
    public static AudioClip GetRandomClip(AudioType aType)
    {
        // Every named case replaces this value, so if SetUp has not run, the null array throws at
        // the indexing below.
        AudioClip[] clipArray = new AudioClip[0];
        switch (aType)
        {
            case AudioType.Explosion:
                clipArray = explosionEffects;
                break;
            case AudioType.FireDarkSide:
                clipArray = fireEffectsDarkSide;
                break;
            case AudioType.FireJedi:
                clipArray = fireEffectsJedi;
                break;
            case AudioType.FireOther:
                clipArray = fireEffectsOther;
                break;
            case AudioType.Music:
                clipArray = music;
                break;
            case AudioType.LegoBuild:
                clipArray = legoBuild;
                break;
            case AudioType.LegoLoose:
                clipArray = legoLoose;
                break;
            case AudioType.TowerOpen:
                clipArray = towerOpen;
                break;
            case AudioType.SpecialMine:
                clipArray = specialMine;
                break;
            case AudioType.SpecialShield:
                clipArray = specialShield;
                break;
            case AudioType.SpecialWampa:
                clipArray = specialWampa;
                break;
            case AudioType.SpecialBlackHole:
                clipArray = specialBlackHole;
                break;
            case AudioType.SpecialLaser:
                clipArray = specialLaser;
                break;
            case AudioType.MouseClick:
                clipArray = mouseClick;
                break;
            case AudioType.Invalid:
                clipArray = invalid;
                break;
            case AudioType.PlanetUnreachable:
                clipArray = planetCantAttack;
                break;
            // Reached only for values outside the enum, such as a cast integer, because every
            // named type has a case.
            default:
                return explosionEffects[0];
        }

        // The int overload of Random.Range excludes the maximum, so a 4-clip array gives indexes 0
        // to 3. A zero-length array would throw here.
        return clipArray[Random.Range(0, clipArray.Length)];
    }


    //Gets a random audio clip of the type passed into the function and plays it in the scene
    public static AudioClip GetRandomClipAndPlay(AudioType aType)
    {
        // The clip is picked even when playback is skipped, so callers always get a clip back, for
        // example to read its length.
        var clip = GetRandomClip(aType);

        //Only play if SFX are not muted
        if (sfxMute)
            return clip;

        //Check for mute end of level audio
        if (levelOver && endOfLevelMuteTypes.Contains(aType)){
            return clip;
        }

        // Plays at the main camera's position, which requires a camera tagged MainCamera.
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);

        return clip;
    }

    //Gets a random audio clip of the type passed into the function and plays it in the scene at a certain volume
    public static AudioClip GetRandomClipAndPlay(AudioType aType, float vol)
    {
        var clip = GetRandomClip(aType);

        //Only play if SFX are not muted
        if (sfxMute)
            return clip;

        //Check for mute end of level audio
        if (levelOver && endOfLevelMuteTypes.Contains(aType))
        {
            return clip;
        }

        // vol is the volume of this single play.
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position,vol);

        return clip;
    }

    //Gets a random audio clip of the type passed into the function and plays it in the scene at a certain position
    public static AudioClip GetRandomClipAndPlay(AudioType aType, Vector3 pos)
    {
        var clip = GetRandomClip(aType);

        //Only play if SFX are not muted
        if (sfxMute)
            return clip;

        //Check for mute end of level audio
        if (levelOver && endOfLevelMuteTypes.Contains(aType))
        {
            return clip;
        }

        AudioSource.PlayClipAtPoint(clip, pos);

        return clip;
    }

    //Gets a random audio clip of the type passed into the function and plays it in the scene at a certain position at a certain volume
    public static AudioClip GetRandomClipAndPlay(AudioType aType, Vector3 pos, float vol)
    {
        var clip = GetRandomClip(aType);

        //Only play if SFX are not muted
        if (sfxMute)
            return clip;

        //Check for mute end of level audio
        if (levelOver && endOfLevelMuteTypes.Contains(aType))
        {
            return clip;
        }

        AudioSource.PlayClipAtPoint(clip, pos, vol);

        return clip;
    }

    //Plays a clip in the scene
    public static void PlayClip(AudioClip aClip)
    {
        //Only play if SFX are not muted
        if (sfxMute)
            return;

        // Only sfxMute applies here. The end-of-level list does not.
        AudioSource.PlayClipAtPoint(aClip, Camera.main.transform.position);
    }

    //Plays a clip in the scene at a certain position
    public static void PlayClip(AudioClip aClip, Vector3 pos)
    {
        //Only play if SFX are not muted
        if (sfxMute)
            return;

        AudioSource.PlayClipAtPoint(aClip, pos);
    }

    //Plays a clip on loop
    public static void PlayMusic(AudioClip aClip)
    {
        // Every PlayMusic overload resets the volume to 0.6, which undoes any FadeMusic.
        bgMusic.playOnAwake = false;
        bgMusic.clip = aClip;
        bgMusic.loop = true;
        bgMusic.volume = 0.6f;

        // When muted, the clip is still assigned and the source paused, so ResumeMusic starts the
        // new track.
        if (musicMute){
            bgMusic.Pause();
        }
        else{
            bgMusic.Play();
        }
    }

    //Plays a clip on loop if passed in bool
    public static void PlayMusic(AudioClip aClip, bool loop)
    {
        bgMusic.playOnAwake = false;
        bgMusic.clip = aClip;
        bgMusic.loop = loop;
        bgMusic.volume = 0.6f;

        if (musicMute){
            bgMusic.Pause();
        }
        else{
            bgMusic.Play();
        }
    }

    //Plays a clip from the array at the index
    public static void PlayMusic(int musicIndex)
    {
        bgMusic.playOnAwake = false;
        bgMusic.clip = music[musicIndex];
        bgMusic.loop = true;
        bgMusic.volume = 0.6f;

        // When muted, this returns without calling Pause. The clip is still assigned for a later
        // ResumeMusic.
        if (musicMute)
            return;

        bgMusic.Play();
    }

    //Plays a clip from the array at the index on loop
    public static void PlayMusic(int musicIndex, bool loop)
    {
        bgMusic.playOnAwake = false;
        bgMusic.clip = music[musicIndex];
        bgMusic.loop = loop;
        bgMusic.volume = 0.6f;

        if (musicMute)
            bgMusic.Pause();
        else
            bgMusic.Play();
    }

    //Stops playig music soundtrack
    public static void MuteMusic()
    {
        // Also sets the flag so that later PlayMusic calls assign clips without playing them.
        bgMusic.Pause();
        musicMute = true;
    }

    //Resumes playing music soundtrack
    public static void ResumeMusic()
    {
        bgMusic.Play();
        musicMute = false;
    }

    //Stops playing soundfx
    public static void MuteSfx()
    {
        // Only the flag changes. Sounds already started play to their end.
        sfxMute = true;
    }

    //Resumes playing soundfx
    public static void ResumeSfx()
    {
        sfxMute = false;
    }


    //The music is soft, the fx loud. This helps with fading music especially
    public static void FadeMusic(float amount)
    {
        // Meant for repeated calls: starting from 0.6 with amount 0.25, the volume goes 0.35, then
        // 0.1, then is clamped to 0.
        bgMusic.volume -= amount;
        if (bgMusic.volume < 0)
        {
            bgMusic.volume = 0;
        }
    }
}
