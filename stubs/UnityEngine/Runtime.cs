// A plain stand-in for the Unity engine, not the engine: time, screen, input, randomness, logging, levels and saved preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// A fixed step of one thirtieth of a second in this stub, unlike Unity, where it is the
		/// measured time the last frame took.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		// the real clock, from the time the engine was first asked
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1600 by 1200 in this stub, unlike Unity, which reports the real size of the
		/// game window.
		/// </summary>
		public static int width { get { return 1600; } }
		public static int height { get { return 1200; } }
		public static bool showCursor { get; set; }
	}

	/// <summary>
	/// Only two keys exist in this stub, unlike Unity's full KeyCode set.
	/// </summary>
	public enum KeyCode { M, Space }

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool held, down, up;
		internal static HashSet<string> keysHeld = new HashSet<string>(), keysDown = new HashSet<string>(), keysUp = new HashSet<string>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool anyKey { get { return keysHeld.Count > 0 || held; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key.ToString()); }
		/// <summary>
		/// Only button 0 is tracked in this stub; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void Reset()
		{
			held = down = up = false;
			keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
		}
		internal static void EndFrame()
		{
			down = up = false;
			keysDown.Clear(); keysUp.Clear();
		}
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		// seeds the generator (for tests)
		public static int seed { set { rng = new System.Random(value); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Always true in this stub, unlike Unity, where it stays false until the operation
		/// completes.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Application
	{
		public static bool isLoadingLevel { get { return Engine.pendingLevel >= 0; } }
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.SceneIndex(name)); }
		// there is no web page here: the call is only logged
		public static void ExternalEval(string script) { Engine.Print("ExternalEval: " + script); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Engine.Print("ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
	}

	// a plain key-value text file, "key<TAB>value" a line
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != Engine.PrefsPath)
				{
					values = new Dictionary<string, string>();
					loadedFrom = Engine.PrefsPath;
					if (File.Exists(loadedFrom))
						foreach (string line in File.ReadAllLines(loadedFrom))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(Engine.PrefsPath, lines);
		}
	}
}
