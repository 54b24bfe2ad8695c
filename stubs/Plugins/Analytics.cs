// Stand-ins for the Playtomic and Flurry analytics services, which can't be reached here:
// each call is logged (Playtomic's also recorded, for tests), and nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class Playtomic {
	public static readonly List<string> calls = new List<string>();

	static void Record (string call) {
		calls.Add(call);
		Debug.Log("Playtomic " + call);
	}

	/// <summary>
	/// Records only gameId; the guid and apiKey the real call uses are ignored.
	/// </summary>
	public static void Initialize (long gameId, string guid, string apiKey) { Record("Initialize " + gameId); }

	public static class Log {
		public static void View () { Record("View"); }
		public static void Play () { Record("Play"); }
		public static void CustomMetric (string name) { Record("CustomMetric " + name); }
		public static void LevelCounterMetric (string name, string level) { Record("LevelCounterMetric " + name + " " + level); }
		public static void LevelAverageMetric (string name, string level, float value) { Record("LevelAverageMetric " + name + " " + level + " " + value); }
	}
}

public static class FlurryBinding {
	static void Record (string call) { Debug.Log("Flurry " + call); }

	public static void startSession (string apiKey) { Record("startSession"); }
	public static void logEvent (string eventName, bool isTimed) { Record("logEvent " + eventName); }
	public static void logEventWithParameters (string eventName, Dictionary<string, string> parameters, bool isTimed) {
		Record("logEventWithParameters " + eventName + " " + string.Join(",", parameters.Values));
	}
}
