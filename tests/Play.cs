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

	/// <summary>What `screen` draws for the object: its sprite's name or its text; null when it is not drawn.</summary>
	public static string Shown(string objectName)
	{
		foreach (string line in GameHost.Screenshot())
		{
			string[] w = line.Split(' ');
			if (w.Length > 2 && w[1] == objectName)
			{
				int a = line.IndexOf('"');
				return line.Substring(a + 1, line.LastIndexOf('"') - a - 1);
			}
		}
		return null;
	}

	/// <summary>From the splash through the menu (its seconds there) until the stage loads: player 1 picks Juras, with two players player 2 Izzy.</summary>
	public static GameHost ToStageLoad(bool twoPlayers = false, float menuSeconds = 4f)
	{
		GameHost host = Start();
		Run(14f);
		host.Command("send InputHudController GenericConfirmButton");
		Run(1.5f);
		host.Command("tap 640 360");
		Run(menuSeconds);
		host.Command("send MainMenuHudController OnTouchStartBtn"); // player 1's controls are hidden on the menus
		Run(0.5f);
		if (twoPlayers) { host.Command("p2 press Start"); host.Command("p2 press Punch"); }
		host.Command("send MainMenuHudController OnTouchCharacterJuras");
		for (int i = 0; i < 3000 && !Log.Exists(l => l.EndsWith("[scene] Fortaleza_Hud loaded additively")); i++) Engine.Step();
		return host;
	}

	/// <summary>
	/// To the stage, through its start: the escort's dialogs are closed with Punch as they show; returns once the
	/// stage timer runs, the fighters in their players' hands.
	/// </summary>
	public static GameHost ToStage(bool twoPlayers = false)
	{
		GameHost host = ToStageLoad(twoPlayers);
		for (int i = 0; i < 200 && !TimerRuns; i++)
		{
			Run(0.25f);
			if (GameObject.Find("DialogBox") != null) host.Command("press Punch");
		}
		return host;
	}

	static bool TimerRuns { get { StageController s = StageController.Instance(); return s != null && s.GetStageTime() > 0f && s.GetStageTime() < s.f_stageTime; } }

	/// <summary>
	/// Puts down the enemies on the street (their fights are the next issues' jobs) as the special's end does:
	/// the stage's HitAllEnemies with player 1's fighter and its special attack, until none is left and the wave ends.
	/// </summary>
	public static void DefeatEnemies()
	{
		StageController stage = StageController.Instance();
		PlayerController fighter = stage.GetPlayer1StageInfo().GetCurrentPlayer();
		for (int i = 0; i < 20 && stage.GetCurrentEnemyList().Count > 0; i++)
		{
			stage.HitAllEnemies(fighter, fighter.info_attacks.attackInfo_special);
			Run(0.5f);
		}
	}
}
