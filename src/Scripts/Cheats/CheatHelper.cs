/*
 * Turns a number entered by the player into one of four cheat flags and returns the name of the
 * image to show for the result. An unknown code plays the Invalid sound instead. The flags are
 * static and stay set once on, and analytics are logged only when a flag first turns on.
 * PerformCheats later applies the drumstick flag to the scene's asteroids, and the level-unlock
 * code acts at once through SaveHelper.
 */
using UnityEngine;

public class CheatHelper : MonoBehaviour
{

    public static int drumstickCode = 1543;
    public static int blackHoleCode = 4353;
    public static int asteroidCode = 9867;
    public static int unlockLevelsCode = 3875;

    //Static vars
    public static bool drumsticks = false;
    public static bool blackHoleCheat = false;
    public static bool asteroidCheat = false;
    public static bool unlockLevelsCheat = false;

    //Non gameplay sprite
    public static UISprite lastImage=null;




    /// <summary>
    /// Only the drumstick flag is applied here; the other flags are stored for other code to read.
    /// </summary>
    public static void PerformCheats(){
        if (drumsticks){
            SwitchAsteroidsToDrumSticks();
        }
    }

    public static void UnlockAllLevels()
    {
        SaveHelper.UnlockAllLevels();
    }

    public static void SwitchAsteroidsToDrumSticks()
    {
        var nextMat = 0;

        //find the materials
        Material[] mats = new Material[] { Resources.Load("Asteroids/DrumStickMats/DrumStick-01") as Material, Resources.Load("Asteroids/DrumStickMats/DrumStick-02") as Material, Resources.Load("Asteroids/DrumStickMats/DrumStick-03") as Material, Resources.Load("Asteroids/DrumStickMats/DrumStick-04") as Material, Resources.Load("Asteroids/DrumStickMats/DrumStick-05") as Material };

        //find the asteroids
        GameObject go = GameObject.Find("Asteroids");
        // Requires an object named Asteroids in the scene, since GameObject.Find returns null when
        // there is none.
        var rends = go.GetComponentsInChildren<Renderer>();
        foreach(Renderer rend in rends){
            //swap the material
            rend.sharedMaterial = mats[nextMat];

            nextMat++;
            
            // Wraps after index 4 because there are five materials, so renderers cycle through
            // them in turn: seven renderers get 0,1,2,3,4,0,1.
            if(nextMat > 4)
            {
                nextMat = 0;
            }
        }

    }

    public static string CheckCheatCode(int cheatCode){
        Debug.Log("Checking "+cheatCode);
        if(cheatCode == drumstickCode){
            //Log if not previously attempted
            if (!drumsticks)
            {
                TrackingHelper.LogCheat("DrumstickCheatActivated");
            }

            drumsticks = true;

            return "cheat-screens-cd.png";
        }
        else if(cheatCode == blackHoleCode)
        {
            //Log if not previously attempted
            if (!blackHoleCheat)
            {
                TrackingHelper.LogCheat("BlackHoleCheatActivated");
            }

            blackHoleCheat = true;

            return "cheat-screens-bh.png";
        }
        else if(cheatCode == asteroidCode)
        {
            //Log if not previously attempted
            if (!asteroidCheat)
            {
                TrackingHelper.LogCheat("AsteroidCheatActivated");
            }

            asteroidCheat = true;
 
            return "cheat-screens-as.png";
        }
        else if (cheatCode == unlockLevelsCode)
        {
            //Log if not previously attempted
            if (!unlockLevelsCheat)
            {
                TrackingHelper.LogCheat("LevelsCheatActivated");
            }

            unlockLevelsCheat = true;

            // Runs on every matching entry, not only the first.
            UnlockAllLevels();

            return "cheat-screens-lu.png";
        }
        else
        {
            //play sound
            AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.Invalid);
            return "cheat-circle-wrong.png";
        }
    }
}
