// Stand-in for the engine's runtime statics: Time, Screen, Input, Application, PlayerPrefs (kept in a file), Debug and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), downNow = new HashSet<KeyCode>();
		static bool button, buttonUp, upNext;
		static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => downNow.Contains(key);
		/// <summary>
		/// Only button 0 is tracked, so other buttons always report false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonUp(int b) => b == 0 && buttonUp;

		internal static void reset()
		{
			held.Clear(); pressed.Clear(); downNow.Clear(); touches = new Touch[0];
			button = buttonUp = upNext = false;
			mousePosition = Vector3.zero; multiTouchEnabled = true;
		}
		internal static void nextFrame()
		{
			downNow.Clear(); downNow.UnionWith(pressed); pressed.Clear();
			buttonUp = upNext; upNext = false;
		}
		internal static void press(KeyCode k) { held.Add(k); pressed.Add(k); }
		internal static void mouse(Vector2 pos, bool? down)
		{
			mousePosition = pos;
			if (down == false && button) upNext = true;
			if (down != null) button = down.Value;
		}
		internal static void setTouches(Vector2[] positions) => touches = positions.Select(p => new Touch { position = p }).ToArray();
	}

	public static partial class EngineHost
	{
		public static void PressKey(KeyCode key) => Input.press(key);
		public static void SetTouches(params Vector2[] positions) => Input.setTouches(positions);
		public static void MouseDown(Vector2 position, GameObject on = null) { Input.mouse(position, true); on?.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver); }
		public static void MouseDrag(Vector2 position, GameObject on = null) { Input.mouse(position, null); on?.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver); }
		public static void MouseUp(Vector2 position, GameObject on = null) { Input.mouse(position, false); on?.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		/// <summary>
		/// A folder under DataRoot, not the device's app storage that Unity returns.
		/// </summary>
		public static string persistentDataPath => Path.Combine(EngineHost.DataRoot, "Android", "data", "app", "files");
		public static string dataPath => Path.Combine(EngineHost.DataRoot, "Data");
		public static void LoadLevel(string name) => EngineHost.requestLoad(name);
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { sceneName = name };
			EngineHost.requestLoad(op);
			return op;
		}
		/// <summary>
		/// Only records the call and logs it, while Unity closes the player.
		/// </summary>
		public static void Quit() { EngineHost.QuitCalled = true; Debug.Log("Application.Quit"); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file => Path.Combine(EngineHost.DataRoot, "PlayerPrefs.txt");

		internal static void load()
		{
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}
		public static void Save() => File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		/// <summary>
		/// Writes the file on every set, while Unity holds changes in memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value.ToString(); Save(); }
	}

	public static class Debug
	{
		static void write(string kind, object message)
		{
			string line = kind + message;
			EngineHost.Log.Add(line);
			Console.WriteLine(line);
		}
		public static void Log(object message) => write("", message);
		public static void LogWarning(object message) => write("Warning: ", message);
		public static void LogError(object message) => write("Error: ", message);
		public static void LogException(Exception exception) => write("Exception: ", exception);
	}

	public static class Resources
	{
		/// <summary>
		/// Unloads nothing and is finished at once, while Unity's operation completes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
	}
}
