// Stand-in for the Unity engine's services (Time, Input, Application, PlayerPrefs, Debug, Screen, LayerMask,
// inspector attributes): a plain stand-in fed by the host program, written from the game's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static double now, real;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get { return (float)now; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get { return Engine.Frame; } }
		internal static void Reset() { now = real = 0; timeScale = 1f; deltaTime = 0f; }
		internal static void Advance()
		{
			deltaTime = Engine.FrameTime * timeScale;
			now += deltaTime;
			real += Engine.FrameTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode
	{
		None, A, B, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Return, Space, Keypad1,
		Joystick1Button0, Joystick1Button1, Joystick2Button0, Joystick2Button1, Mouse0
	}

	/// <summary>Input as the host feeds it: a key down lasts one frame; taps and touches are set for the frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static bool mouseDown, mouseHeld, mouseUp;
		public static string inputString { get; private set; } = "";
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }
		public static bool anyKey { get { return held.Count > 0 || mouseHeld; } }
		/// <summary>
		/// Only button 0 is tracked in this stub, so any other button always reads as not pressed,
		/// unlike Unity, which reports each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int i) { return touchList[i]; }

		// ---- fed by the host ----
		public static void PressKey(KeyCode k)
		{
			if (held.Add(k)) down.Add(k);
			// Only A, B and Space add to inputString in this stub; Unity adds every character
			// typed in the frame.
			string c = k >= KeyCode.A && k <= KeyCode.B ? k.ToString().ToLowerInvariant() : k == KeyCode.Space ? " " : "";
			inputString += c;
		}
		public static void ReleaseKey(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		public static void MouseButton(bool pressed, Vector2 at)
		{
			mousePosition = at;
			if (pressed && !mouseHeld) mouseDown = true;
			if (!pressed && mouseHeld) mouseUp = true;
			mouseHeld = pressed;
		}
		/// <summary>Sets a finger for this frame; the phase and the move since the last frame are the host's.</summary>
		public static void SetTouch(int fingerId, Vector2 position, Vector2 delta, TouchPhase phase)
		{
			touchList.RemoveAll(t => t.fingerId == fingerId);
			// tapCount is always 1 in this stub, where Unity counts quick repeated taps.
			touchList.Add(new Touch { fingerId = fingerId, position = position, deltaPosition = delta, phase = phase, tapCount = 1 });
		}
		public static void ClearTouch(int fingerId) { touchList.RemoveAll(t => t.fingerId == fingerId); }

		internal static void EndFrame()
		{
			down.Clear(); up.Clear(); mouseDown = mouseUp = false; inputString = "";
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touchList.RemoveAt(i--); continue; }
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
				touchList[i] = t;
			}
		}
		internal static void Reset() { held.Clear(); EndFrame(); touchList.Clear(); mouseHeld = false; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate = -1;
		/// <summary>
		/// Always true in this stub; in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>The address of the stand-in web server, from the setting GAME_SERVER (http://127.0.0.1:PORT).</summary>
		public static string ServerAddress = Environment.GetEnvironmentVariable("GAME_SERVER");
		public static NetworkReachability internetReachability
		{
			get { return string.IsNullOrEmpty(ServerAddress) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.LoadLevelAdditiveAsync(name); }
		public static bool HasQuit { get; private set; }
		public static void Quit()
		{
			if (HasQuit) return;
			HasQuit = true;
			Engine.Output("[application] quit");
			foreach (GameObject go in Engine.SceneObjects().ToList())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour mb && mb.awoken) Engine.Call(mb, "OnApplicationQuit", null, false);
		}
		public static void OpenURL(string url) { Engine.Output("[application] open URL " + url); }
		internal static void Reset() { HasQuit = false; loadedLevelName = null; }
	}

	/// <summary>Kept in a file (the setting PLAYERPREFS_FILE, else playerprefs.txt in the working folder), written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path;

		/// <summary>Points PlayerPrefs at a file and reads what it holds.</summary>
		public static void Load(string file)
		{
			path = file;
			values = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int i = line.IndexOf('=');
					if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
				}
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null) Load(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt");
				return values;
			}
		}
		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}
		public static void Save() { File.WriteAllLines(path, Values.Select(kv => kv.Key + "=" + kv.Value)); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Warnings and errors go out as plain log lines here, without the separate log types Unity
		/// gives them.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}


	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool showCursor;
		public static bool fullScreen;
		/// <summary>
		/// The refresh rate is fixed at 60 and the size is the last one set, unlike Unity, which
		/// reports the display's own mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Combat_Colliders", "Analogic", "AnalogicOut", "AnalogicP2", "AnalogicOutP2" };
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// The header text is dropped in this stub; Unity keeps it to show in the inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
