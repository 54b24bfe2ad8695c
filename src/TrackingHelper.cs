/*
 * Sends gameplay analytics to one of two backends chosen by UIHelper.platform: Playtomic for Web
 * and Unknown, FlurryBinding for iPad and iPhone. SetUp runs from Awake, or later from
 * OnApplicationPause if it has not yet succeeded. It first asks UIHelper to settle the platform
 * and then starts the matching session. The static setUp flag is shared by every instance, so
 * after one successful run further calls return at once. The static Log methods can be called from
 * anywhere and read the same platform value. Each one catches and discards any exception, so a
 * failed tracking call never reaches the game code that made it.
 */
using UnityEngine;

public class TrackingHelper : MonoBehaviour {
	
	/// <summary>
	/// Static, so it is shared by every instance and by the static Log calls. It becomes true only
	/// after a session call returns without throwing, which lets a failed attempt be retried on the
	/// next Awake or resume.
	/// </summary>
	public static bool setUp = false;
	/// <summary>
	/// Every instance placed in a scene tries setup, but the shared flag turns later attempts into
	/// no-ops.
	/// </summary>
	private void Awake() {
		if(!setUp) {
			SetUp();
		}
	}
	public static void SetUp() {
		if(setUp) {
			return;
		}
		// The platform must be resolved first, because the branches below read UIHelper.platform.
		UIHelper.SetCurrentPlatform();
		try { 
			if(UIHelper.platform == UIHelper.PlatformScales.Web) {
					Playtomic.Initialize(0, "YOUR_PLAYTOMIC_GUID", "YOUR_PLAYTOMIC_API_KEY" );
					Playtomic.Log.View();
			}
			else if(UIHelper.platform == UIHelper.PlatformScales.iPad) {
				Debug.Log("FLURY IOS IPAD SESSION START");
				FlurryBinding.startSession("YOUR_FLURRY_IPAD_API_KEY");
			}
			else {
				// Any platform other than Web or iPad reaches this branch, including iPhone and
				// Unknown.
				Debug.Log("FLURY IOS IPHONE SESSION START");
				FlurryBinding.startSession("YOUR_FLURRY_IPHONE_API_KEY");
			}
			// Reached only if the session call returned normally; if it throws, control jumps to
			// the catch and setUp stays false.
			setUp = true;
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// Unity passes true when the app pauses and false when it resumes. If setup never succeeded it
	/// is retried here; otherwise each resume logs a fresh Playtomic view whatever the platform,
	/// and pausing logs nothing.
	/// </summary>
	void OnApplicationPause(bool pause) {
		try { 
			Debug.Log("Pause is " + pause);
			if(!setUp) {
				SetUp();
			}
			else{
				if(!pause) {
					Playtomic.Log.View();
				}
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// The two platform checks are separate ifs but cover disjoint values, so exactly one backend
	/// receives the event. The name is the faction's enum name followed directly by "started", with
	/// no separator; a faction F gives "Fstarted". Until SetUp has run, platform is still Unknown,
	/// so the event goes to Playtomic.
	/// </summary>
	public static void LogCampaignStart(ShipSprite.Faction faction) {
		try { 
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				FlurryBinding.logEvent(faction + "started", false);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.CustomMetric(faction + "started");
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// Same routing as LogCampaignStart, with the suffix "picked" instead.
	/// </summary>
	public static void LogCampaignPicked(ShipSprite.Faction faction) {
		try { 
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				FlurryBinding.logEvent(faction + "picked", false);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.CustomMetric(faction + "picked");
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// The cheat name is sent unchanged as the event or metric name.
	/// </summary>
	public static void LogCheat(string cheatName) {
		try { 
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				FlurryBinding.logEvent(cheatName, false);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.CustomMetric(cheatName);
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// On Playtomic a play is recorded before the per-level counter. On Flurry the current scene
	/// name travels as the "levelname" parameter instead.
	/// </summary>
	public static void LogLevelStart() {
		try { 
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.Play();
				Playtomic.Log.LevelCounterMetric("levelstart", Application.loadedLevelName);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
				parameter.Add("levelname", Application.loadedLevelName);
				FlurryBinding.logEventWithParameters("levelstart", parameter, false);
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// The quit is counted against the scene loaded at call time, so it has to be called before any
	/// scene change.
	/// </summary>
	public static void LogLevelQuit() {
		try {
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.LevelCounterMetric("levelquit", Application.loadedLevelName);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
				parameter.Add("levelname", Application.loadedLevelName);
				FlurryBinding.logEventWithParameters("levelquit", parameter, false);
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// Counts a loss against the currently loaded scene, routed the same way as LogLevelQuit.
	/// </summary>
	public static void LogLevelLost() {
		try {
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.LevelCounterMetric("levellost", Application.loadedLevelName);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
				parameter.Add("levelname", Application.loadedLevelName);
				FlurryBinding.logEventWithParameters("levellost", parameter, false);
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// Logs the win, then at most one medal counter: Gold, Silver and Bronze each map to their own
	/// event name, and any other medal value adds nothing. Only the Playtomic path also records
	/// Time.timeSinceLevelLoad as an average, which is the seconds elapsed since the current scene
	/// loaded.
	/// </summary>
	public static void LogLevelWon(PlanetSelect.Medals medal) {
		try {
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.LevelAverageMetric("leveltime", Application.loadedLevelName, Time.timeSinceLevelLoad);
				Playtomic.Log.LevelCounterMetric("levelwon", Application.loadedLevelName);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
				parameter.Add("levelname", Application.loadedLevelName);
				FlurryBinding.logEventWithParameters("levelwon", parameter, false);
			}
			if(medal == PlanetSelect.Medals.Gold) {
				if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
					Playtomic.Log.LevelCounterMetric("goldmedals", Application.loadedLevelName);
				}
				if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
					System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
					parameter.Add("levelname", Application.loadedLevelName);
					FlurryBinding.logEventWithParameters("goldmedals", parameter, false);
				}
			}
			else if(medal == PlanetSelect.Medals.Silver) {
				if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
					Playtomic.Log.LevelCounterMetric("silvermedals", Application.loadedLevelName);
				}
				if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
					System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
					parameter.Add("levelname", Application.loadedLevelName);
					FlurryBinding.logEventWithParameters("silvermedals", parameter, false);
				}
			}
			else if(medal == PlanetSelect.Medals.Bronze) {
				if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
					Playtomic.Log.LevelCounterMetric("bronzemedals", Application.loadedLevelName);
				}
				if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
					System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
					parameter.Add("levelname", Application.loadedLevelName);
					FlurryBinding.logEventWithParameters("bronzemedals", parameter, false);
				}
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// Unlike the other level events, the level name is built from the arguments rather than taken
	/// from the loaded scene.
	/// </summary>
	public static void LogLevelUnlocked(int levNum, ShipSprite.Faction faction) {
		try {
			string levelName = faction.ToString();
			// Single digits get a leading zero: faction F with levNum 7 gives "F07", while levNum
			// 12 gives "F12". Values of 100 or more produce three digits.
			if(levNum < 10) {
				levelName += "0";
			}
			levelName += levNum;
			Debug.Log("logging unlocked " + levelName);
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.LevelCounterMetric("levelunlocked", levelName);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
				parameter.Add("levelname", levelName);
				FlurryBinding.logEventWithParameters("levelunlocked", parameter, false);
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// Counts use of a special against the current scene name.
	/// </summary>
	public static void LogSpecialUsed() {
		try {
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.LevelCounterMetric("specialused", Application.loadedLevelName);
			}
			if(UIHelper.platform == UIHelper.PlatformScales.iPad || UIHelper.platform == UIHelper.PlatformScales.iPhone) {
				System.Collections.Generic.Dictionary<string,string> parameter = new System.Collections.Generic.Dictionary<string,string>();
				parameter.Add("levelname", Application.loadedLevelName);
				FlurryBinding.logEventWithParameters("specialused", parameter, false);
			}
		} catch {
			
		} finally {
			
		}
	}
	/// <summary>
	/// Only Playtomic receives these four per-level averages; on iPad and iPhone the call does
	/// nothing.
	/// </summary>
	public static void LogShipData(int jediMade, int jediLost, int darkSideMade, int darkSideLost) {
		try {
			if(UIHelper.platform == UIHelper.PlatformScales.Web || UIHelper.platform == UIHelper.PlatformScales.Unknown) {
				Playtomic.Log.LevelAverageMetric("jedishipsmade", Application.loadedLevelName, jediMade);
				Playtomic.Log.LevelAverageMetric("jedishipslost", Application.loadedLevelName, jediLost);
				Playtomic.Log.LevelAverageMetric("darksideshipsmade", Application.loadedLevelName, darkSideMade);
				Playtomic.Log.LevelAverageMetric("darksideshipslost", Application.loadedLevelName, darkSideLost);
			}
		} catch {
			
		} finally {
			
		}
	}
}
