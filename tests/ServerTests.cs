/*
 * Runs the game through its own scenes against a StudioServer on a loopback port. It checks that
 * the character list the server serves unlocks characters and keeps them in PlayerPrefs, and that
 * analytics events reach the server as /__utm.gif requests. Serve writes the character data file,
 * starts the server and sets Application.ServerAddress, and Dispose undoes all three. ToMenu and
 * ToSelection drive the splash, the controls screen and the menu with timed Play.Run steps. Events
 * and CharacterRequests read the server's Requests list inside a lock on that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>J10 and J11 through the game's own code, with the stand-in studio server started here on a free loopback port.</summary>
public class ServerTests : IDisposable
{
	/// <summary>
	/// Output is a lambda that discards each line the server writes.
	/// </summary>
	readonly StudioServer server = new StudioServer { Output = line => { } };
	/// <summary>
	/// GetTempFileName creates an empty file; Serve overwrites it with the character list and
	/// Dispose deletes it.
	/// </summary>
	readonly string data = Path.GetTempFileName();

	/// <summary>Starts the server with these characters ("id available" a line) and points the game at it.</summary>
	void Serve(string characters)
	{
		// A listener bound to port 0 gets a free port from the system and is stopped again, so the
		// server can bind that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		File.WriteAllText(data, characters);
		server.Start(port, data);
		// The game sends its requests to this address; Dispose sets it back to null, and J11 shows
		// that null turns event sending off.
		Application.ServerAddress = "http://127.0.0.1:" + port;
	}

	public void Dispose()
	{
		// In the server-down theory case the test has already stopped the server, so Stop is
		// called a second time here.
		server.Stop();
		Application.ServerAddress = null;
		File.Delete(data);
	}

	/// <summary>The events received, each as its decoded utme parameter 5(game*category*action)(value) after the game's name: *category*action)(value).</summary>
	List<string> Events()
	{
		// Each request's query is unescaped and split on ? and &, and the utme= part is cut from
		// its first *, so "utme=5(x*Menu_Creditos*Entrou)(1)" becomes "*Menu_Creditos*Entrou)(1)".
		lock (server.Requests)
			return server.Requests.Where(r => r.StartsWith("/__utm.gif?"))
				.Select(r => Uri.UnescapeDataString(r).Split('?', '&').FirstOrDefault(p => p.StartsWith("utme="))) // the game's Hashtable orders the parameters
				.Where(p => p != null).Select(p => p.Substring(p.IndexOf('*'))).ToList();
	}

	/// <summary>From the splash to the press-start screen of the main menu, whose Start asks the server for the characters.</summary>
	static GameHost ToMenu(bool freshPrefs = true)
	{
		// With freshPrefs false the PlayerPrefs of the run before are kept, which the persistence
		// checks rely on.
		GameHost host = Play.Start(freshPrefs);
		// 14 s covers the logos and the notice up to the controls screen, as SplashTests times
		// them; the confirm then fades to MainMenu within 1.5 s.
		Play.Run(14f);
		host.Command("send InputHudController GenericConfirmButton");
		Play.Run(1.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		return host;
	}

	/// <summary>Taps press start, then player 1 joins the character selection.</summary>
	static MainMenuHudController ToSelection(GameHost host)
	{
		// The tap at the screen centre passes the press-start screen, and the 4 s let the menu
		// settle before the start button is sent.
		host.Command("tap 640 360");
		Play.Run(4f);
		host.Command("send MainMenuHudController OnTouchStartBtn");
		Play.Run(0.5f);
		return UnityEngine.Object.FindObjectOfType<MainMenuHudController>();
	}

	static bool Selectable(int id) { return GlobalInfo.Instance().GetSelectableCharacter(id).b_enabled; }
	/// <summary>
	/// Counts requests ending in CharactersPath, so each menu load that reaches the server adds
	/// one.
	/// </summary>
	int CharacterRequests() { lock (server.Requests) return server.Requests.Count(r => r.EndsWith(StudioServer.CharactersPath)); }

	[Fact]
	public void J10_TheServerUnlocksTetinhaSheIsSelectableInTheMenuAndPlayerPrefsKeepsHer()
	{
		// Each data line is "id available": id 4 stays at 0 and id 5 is set to 1. The asserts
		// below tie 5 to Tetinha and 4 to Mah.
		Serve("4 0\n5 1");
		GameHost host = ToMenu();
		Assert.Equal(1, CharacterRequests());
		Assert.True(Selectable(GlobalInfo.ID_TETINHA));
		Assert.False(Selectable(GlobalInfo.ID_MAH));
		MainMenuHudController menu = ToSelection(host);
		Assert.True(menu.selectableCharacters[4].isSelectable);
		Assert.NotNull(GameObject.Find("Tetinha_Preview"));
		Assert.Null(GameObject.Find("Tetinha_Locked"));
		// The first touch moves player 1's cursor to index 4, and the second confirms it, making
		// player 1 her master player.
		host.Command("send MainMenuHudController OnTouchCharacterTetinha");
		Play.Run(0.1f);
		Assert.Equal(4, menu.indexPlayer1);
		host.Command("send MainMenuHudController OnTouchCharacterTetinha");
		Play.Run(0.1f);
		Assert.Equal(PlayerStageInfo.PLAYER_ID.PLAYER_1, GlobalInfo.Instance().GetSelectableCharacter(GlobalInfo.ID_TETINHA).GetMasterPlayerId());
		Assert.Contains("*Gameplay_Normal*Tetinha)(1)", Events());
		// Each unlock is stored under its id as the key: 1 for id 5 and 0 for the locked id 4.
		Assert.Equal(1, PlayerPrefs.GetInt("5"));
		Assert.Equal(0, PlayerPrefs.GetInt("4"));

		// With no server address the second run gets no answer, so Tetinha stays selectable
		// through PlayerPrefs alone.
		Application.ServerAddress = null;
		ToSelection(ToMenu(false));
		Assert.True(Selectable(GlobalInfo.ID_TETINHA));
		Assert.NotNull(GameObject.Find("Tetinha_Preview"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J10_AnIdOutsideTheRosterIsIgnored()
	{
		// Id 9 matches no character: it is skipped with no exception and no PlayerPrefs key, while
		// id 5 still unlocks.
		Serve("9 1\n5 1");
		ToMenu();
		Assert.True(Selectable(GlobalInfo.ID_TETINHA));
		Assert.False(PlayerPrefs.HasKey("9"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J10_AStoredUnlockIsNotUndoneByALaterAnswerOf0()
	{
		Serve("5 1");
		ToMenu();
		Assert.Equal(1, PlayerPrefs.GetInt("5"));
		// Characters replaces the file's list with a raw JSON reply in the arrObjInfo shape, with
		// string id and available fields.
		server.Characters = "{\"arrObjInfo\":[{\"id\":\"5\",\"available\":\"0\"}]}";
		ToMenu(false);
		// The second menu load asks again, so the answer of 0 is read but the stored 1 stays.
		Assert.Equal(2, CharacterRequests());
		Assert.True(Selectable(GlobalInfo.ID_TETINHA));
		Assert.Equal(1, PlayerPrefs.GetInt("5"));
	}

	[Theory]
	[InlineData("not json", true)]
	[InlineData("", false)]
	public void J10_AReplyThatIsNotJsonOrTheServerDownChangesNothingAndTheMenuGoesOn(string reply, bool up)
	{
		// Empty data, so no character is unlocked.
		Serve("");
		server.Characters = reply;
		// Stopping the server before the game starts gives the down case, where no request arrives
		// and the count is 0 rather than 1.
		if (!up) server.Stop();
		GameHost host = ToMenu();
		Assert.Equal(up ? 1 : 0, CharacterRequests());
		Assert.False(Selectable(GlobalInfo.ID_MAH) || Selectable(GlobalInfo.ID_TETINHA));
		Assert.False(PlayerPrefs.HasKey("4") || PlayerPrefs.HasKey("5"));
		Assert.Equal(MainMenuHudController.MainMenuSceneCurrentScreen.CharacterSelection, ToSelection(host).currentScreen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J11_TheGameLogsItsEventsToTheServerWithCategoryAndAction()
	{
		Serve("5 1");
		GameHost host = Play.Start();
		// The start event is already logged when Play.Start returns.
		Assert.Equal(new[] { "*Jogo_Iniciado*Iniciado)(0)" }, Events());
		Play.Run(10f);
		Assert.Equal("Aviso", Application.loadedLevelName);
		Assert.Equal("*Jogo_Resolucao*1280 x 720)(0)", Events().Last());
		Play.Run(4f);
		host.Command("send InputHudController GenericConfirmButton");
		Play.Run(1.5f);
		host.Command("tap 640 360");
		Play.Run(4f);
		host.Command("send MainMenuHudController OnTouchCreditsBtn");
		Play.Run(0.3f);
		Assert.Equal("*Menu_Creditos*Entrou)(1)", Events().Last());
		host.Command("quit");
		// Quitting sends the total play time: the Play.Run calls add up to 10 + 4 + 1.5 + 4 + 0.3
		// = 19.8 s, which is reported as 00:20.
		Assert.Equal("*Tempo_Total_Jogo*00:20)(1)", Events().Last());
		Assert.Equal(4, Events().Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J11_WithNoSettingNoEventIsSentAndNothingWaits()
	{
		Serve("5 1");
		// The server keeps running but the address is cleared, so any request the game made would
		// still show up in Requests.
		Application.ServerAddress = null;
		var clock = System.Diagnostics.Stopwatch.StartNew();
		GameHost host = ToMenu();
		host.Command("quit");
		Assert.Empty(server.Requests);
		// The 5 s bound checks that nothing waits on a request.
		Assert.True(clock.Elapsed.TotalSeconds < 5);
		Assert.Empty(Engine.Exceptions);
	}
}
