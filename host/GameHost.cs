// The engine host's part: boots the engine stand-in with the scene builders, turns typed commands into
// the player's input, runs the frames and prints what would be drawn.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class GameHost
{
	static readonly string[] buttons = { "Punch", "Kick", "Jump", "Special", "Start" };
	/// <summary>True once the game has quit (the typed quit or its own Application.Quit): the program ends.</summary>
	public bool Quit { get { return Application.HasQuit; } }

	public GameHost(Action<string> output)
	{
		Engine.Output = line => output(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}s] {1}", Time.realtimeSinceStartup, line));
		Engine.SceneBuilder = Scenes.Build;
	}

	public void Boot() { Engine.Boot("Logo"); }

	/// <summary>Runs one typed command; an unknown one is reported and skipped.</summary>
	public void Command(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		int player = 1;
		if (w[0] == "p2") { player = 2; w = w.Skip(1).ToArray(); }
		string arg = w.Length > 1 ? w[1] : "";
		try
		{
			switch (w[0])
			{
				case "run": Engine.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "key": Input.PressKey(Key(arg)); Engine.Step(); Input.ReleaseKey(Key(arg)); break;
				case "hold": if (!IsButton(arg)) Input.PressKey(Key(arg)); else if (Touchable(player, arg)) Button(player, arg, "DownBtn"); break;
				case "release": if (!IsButton(arg)) Input.ReleaseKey(Key(arg)); else if (Touchable(player, arg)) Button(player, arg, "UpBtn"); break;
				case "press": if (Touchable(player, arg)) { Button(player, arg, "DownBtn"); Engine.Step(); Button(player, arg, "UpBtn"); } break;
				case "tap": Tap(new Vector2(Num(w[1]), Num(w[2]))); break;
				case "stick": Stick.Move(player, arg); break;
				case "send": Send(arg, w[2]); break;
				case "screen": PrintScreen(); break;
				case "quit": Application.Quit(); break;
				default: Engine.Output("unknown command: " + line.Trim()); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Engine.Output("bad command: " + line.Trim());
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static bool IsButton(string name) { return buttons.Contains(name); }
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	/// <summary>False, with a line that says so, while the game hides that player's controls: a hidden button can't be touched.</summary>
	static bool Touchable(int player, string name)
	{
		if (!IsButton(name)) throw new ArgumentException(name);
		if (Stick.Controls(player).gameObject.activeInHierarchy) return true;
		Engine.Output("player " + player + "'s controls are hidden: " + name + " can't be touched");
		return false;
	}

	static void Button(int player, string name, string suffix)
	{
		typeof(Joystic_Mobile).GetMethod(name + suffix).Invoke(Stick.Controls(player), null);
	}

	/// <summary>Mouse button 0 and a touch at that screen point, released the next frame.</summary>
	static void Tap(Vector2 at)
	{
		Input.MouseButton(true, at);
		Input.SetTouch(Stick.TapFinger, at, Vector2.zero, TouchPhase.Began);
		Engine.Step();
		Input.MouseButton(false, at);
		Input.SetTouch(Stick.TapFinger, at, Vector2.zero, TouchPhase.Ended);
	}

	static void Send(string objectName, string message)
	{
		GameObject go = GameObject.Find(objectName);
		if (go == null) Engine.Output("send: no active object " + objectName);
		else go.SendMessage(message);
	}

	/// <summary>Each active sprite and text (not one whose renderer is off) with its object's name, position, sprite or text and alpha, each sound playing, then the GUI.</summary>
	public static void PrintScreen()
	{
		Engine.Output("screen of " + Application.loadedLevelName + ":");
		foreach (string line in Screenshot()) Engine.Output("  " + line);
	}

	public static string[] Screenshot()
	{
		var lines = new System.Collections.Generic.List<string>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
		{
			Renderer r = go.GetComponent<Renderer>();
			if (r != null && !r.enabled) continue; // switched off (a blink's dark half): not drawn
			Vector3 p = go.transform.position;
			string at = string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);
			foreach (tk2dBaseSprite s in go.GetComponents<tk2dBaseSprite>())
				if (s.enabled)
					lines.Add(string.Format(CultureInfo.InvariantCulture, "sprite {0} at {1} \"{2}\" alpha {3:0.00}", go.name, at, s.CurrentSprite?.name, s.color.a));
			foreach (tk2dTextMesh t in go.GetComponents<tk2dTextMesh>())
				if (t.enabled)
					lines.Add(string.Format(CultureInfo.InvariantCulture, "text {0} at {1} \"{2}\" alpha {3:0.00}", go.name, at, t.text, t.color.a));
		}
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>())
			foreach (var (clip, volume) in a.Sounding())
				lines.Add(string.Format(CultureInfo.InvariantCulture, "sound {0} \"{1}\" volume {2:0.00}", a.gameObject.name, clip.name, volume));
		lines.AddRange(GUI.Drawn);
		return lines.ToArray();
	}
}
