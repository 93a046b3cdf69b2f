using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>Starts the game through the host as the program does, with PlayerPrefs in a file of the test's own.</summary>
public static class Play
{
	public static readonly List<string> Log = new List<string>();

	public static GameHost Start(bool freshPrefs = true)
	{
		if (freshPrefs) PlayerPrefs.Load(Path.GetTempFileName());
		Log.Clear();
		var host = new GameHost(Log.Add);
		host.Boot();
		return host;
	}

	public static void Run(float seconds) { Engine.RunSeconds(seconds); }

	public static float Alpha(string objectName)
	{
		GameObject go = GameObject.Find(objectName);
		tk2dBaseSprite s = go.GetComponent<tk2dBaseSprite>();
		return s != null ? s.color.a : go.GetComponent<tk2dTextMesh>().color.a;
	}
}
