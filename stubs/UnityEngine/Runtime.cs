// Stand-in for the Unity engine's static services: Time, Input, Screen, Application,
// Resources, PlayerPrefs (a key=value file whose path the host sets), Debug, QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get; private set; }
		/// <summary>The frame's step before timeScale (the plug-ins' clock).</summary>
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }

		internal static void Advance (float dt) {
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}

		internal static void Reset () {
			deltaTime = unscaledDeltaTime = time = timeSinceLevelLoad = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	public enum KeyCode { None = 0, Space = 32 }

	public static class Input {
		internal static bool[] down = new bool[3], up = new bool[3];
		public static Vector3 mousePosition { get { return Engine.mouse; } }
		public static bool GetMouseButton (int button) { return Engine.buttons[button]; }
		public static bool GetMouseButtonDown (int button) { return down[button]; }
		public static bool GetMouseButtonUp (int button) { return up[button]; }
		public static bool GetKeyDown (KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Screen {
		/// <summary>
		/// The width is fixed at 1024 and the height at 768 here, unlike Unity, which reports the
		/// real screen or window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static bool isWebPlayer { get { return false; } }
		public static bool isEditor { get { return false; } }
		public static int streamedBytes { get { return 0; } }
		public static int targetFrameRate = -1;

		public static void LoadLevel (string name) { Engine.RequestLevel(name); }
		public static void LoadLevel (int index) { Engine.RequestLevel(Engine.SceneName(index) ?? ("#" + index)); }
		public static float GetStreamProgressForLevel (int index) { return Engine.SceneName(index) != null ? 1f : 0f; }
		/// <summary>
		/// This stub only writes the URL to the log, unlike Unity, which opens it in a browser.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Resources {
		public static Object Load (string path) { return Engine.LoadResource(path); }
		/// <summary>
		/// The body is empty here, unlike Unity, which frees assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets () { }
	}

	public static class QualitySettings {
		public static int antiAliasing;
	}

	public static class Debug {
		public static void Log (object message) {
			string line = message == null ? "Null" : message.ToString();
			Engine.log.Add(line);
			if(Engine.echo) Console.WriteLine(line);
		}
		public static void LogError (object message) { Log("Error: " + message); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		internal static void Forget () { values = null; }

		static Dictionary<string, string> Values () {
			if(values != null) return values;
			values = new Dictionary<string, string>();
			if(File.Exists(Engine.prefsPath))
				foreach(string line in File.ReadAllLines(Engine.prefsPath)) {
					int eq = line.IndexOf('=');
					if(eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
			return values;
		}

		public static bool HasKey (string key) { return Values().ContainsKey(key); }
		public static void SetInt (string key, int value) { Values()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat (string key, float value) { Values()[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		public static int GetInt (string key) {
			string s;
			int v;
			return Values().TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}

		public static float GetFloat (string key) {
			string s;
			float v;
			return Values().TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
		}

		public static void Save () {
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> kv in Values()) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(Engine.prefsPath, lines);
		}
	}
}
