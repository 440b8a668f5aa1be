// Stand-ins for the engine's static services: Time, Application, PlayerPrefs, Screen,
// QualitySettings, Debug, Random, Handheld and LayerMask, with what the host sets or reads.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum RuntimePlatform {
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float realtimeSinceStartup;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset() {
			deltaTime = 0;
			time = 0;
			realtimeSinceStartup = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName = string.Empty;
		/// <summary>Set by the host; a desktop player by default.</summary>
		public static RuntimePlatform platform;
		/// <summary>What the scripts asked of the browser, the page and the system, for the host to read.</summary>
		public static List<string> openedURLs = new List<string>();
		public static List<string> externalCalls = new List<string>();
		public static int quits;

		internal static void Reset() {
			loadedLevel = 0;
			loadedLevelName = string.Empty;
			platform = RuntimePlatform.LinuxPlayer;
			openedURLs.Clear();
			externalCalls.Clear();
			quits = 0;
		}

		/// <summary>
		/// The scene is loaded at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) {
			Host.pendingLoad = index;
		}

		public static void LoadLevel(string name) {
			Host.pendingLoad = name;
		}

		public static float GetStreamProgressForLevel(int levelIndex) {
			return Host.IsRegistered(levelIndex) ? 1 : 0;
		}

		public static void OpenURL(string url) {
			openedURLs.Add(url);
		}

		public static void Quit() {
			quits++;
		}

		public static void ExternalCall(string functionName, params object[] args) {
			externalCalls.Add(functionName);
		}

		public static void ExternalEval(string script) {
			externalCalls.Add(script);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue) {
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static string GetString(string key) {
			return values.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}

	public static class Screen {
		public static int width = 960;
		public static int height = 640;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
	}

	public static class QualitySettings {
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		internal static int level = 3;

		public static void SetQualityLevel(int index) {
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
			level = index;
		}

		public static int GetQualityLevel() {
			return level;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random(0);

		/// <summary>The host seeds the generator.</summary>
		public static void Seed(int seed) {
			random = new System.Random(seed);
		}

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : random.Next(min, max);
		}

		/// <summary>Both bounds are included.</summary>
		public static float Range(float min, float max) {
			return min + (max - min) * random.Next(0, (1 << 24) + 1) / (float)(1 << 24);
		}
	}

	public static class Handheld {
		/// <summary>Does nothing: there is no device.</summary>
		public static void Vibrate() {
		}
	}

	public static class LayerMask {
		/// <summary>
		/// -1, "no such layer", for every name: nothing in the example or the tests names a layer, so
		/// every object stays on layer 0 (see Physics.Raycast).
		/// </summary>
		public static int NameToLayer(string layerName) {
			return -1;
		}
	}
}
