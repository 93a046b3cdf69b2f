/*
 * Drives the game's real boot through the splash, the press-start screen, the main menu and
 * character selection, using GameHost commands and timed Play.Run steps. It then checks scene
 * objects, fields of the menu controller and the GlobalInfo singleton. The helpers build on each
 * other: ToPressStart boots and confirms the splash, ToMainMenu adds the tap, and
 * ToSelectionWithTwoPlayers joins both players. When ToPressStart is given a prefs file, it loads
 * PlayerPrefs from it and tells Play.Start to keep them, so two boots with one file show settings
 * and unlocks carrying over. Every test ends by requiring Engine.Exceptions to be empty.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Id = PlayerStageInfo.PLAYER_ID;

public class MainMenuTests
{
	/// <summary>
	/// The full code for the J9 and AWrongKey tests, sent one key at a time on the press-start
	/// screen.
	/// </summary>
	static readonly string[] konami = { "UpArrow", "UpArrow", "DownArrow", "DownArrow", "LeftArrow", "RightArrow", "LeftArrow", "RightArrow", "B", "A" };
	/// <summary>
	/// Looked up on every access rather than cached, so after a second boot in the same test it
	/// finds the controller of the current scene.
	/// </summary>
	static MainMenuHudController Menu { get { return Object.FindObjectOfType<MainMenuHudController>(); } }
	static GlobalInfo Info { get { return GlobalInfo.Instance(); } }

	/// <summary>From the splash to the press-start screen; with a file, PlayerPrefs are read from it.</summary>
	static GameHost ToPressStart(string prefs = null)
	{
		// A given file is loaded before the boot, and Start is told not to replace it. Without a
		// file, Start loads a new temp file, so each boot begins from its own prefs.
		if (prefs != null) PlayerPrefs.Load(prefs);
		GameHost host = Play.Start(prefs == null);
		// Fourteen seconds bring the game to the press-start screen. The confirm message then goes
		// to InputHudController directly instead of through a button.
		Play.Run(14f);
		host.Command("send InputHudController GenericConfirmButton");
		Play.Run(1.5f);
		return host;
	}

	static GameHost ToMainMenu(string prefs = null)
	{
		GameHost host = ToPressStart(prefs);
		// The tap at 640 360 starts the car's drive-in. The four seconds let it reach its place
		// and the menu settle, which J4 checks step by step.
		host.Command("tap 640 360");
		Play.Run(4f);
		return host;
	}

	static void Send(GameHost host, params string[] messages)
	{
		// Each message goes to the menu controller by name, as a touch would. The 0.3 seconds
		// after each let the screen it opens be built before the next message or assert.
		foreach (string m in messages) { host.Command("send MainMenuHudController " + m); Play.Run(0.3f); }
	}

	static void Stick2(GameHost host, string direction)
	{
		// Held for 0.1 s, then released with another 0.1 s run, so each call is one push and one
		// release of player 2's stick.
		host.Command("p2 stick " + direction);
		Play.Run(0.1f);
		host.Command("p2 stick none");
		Play.Run(0.1f);
	}

	/// <summary>Player 1 joins on slot 0 from the menu's touch item (the game hides player 1's controls on the menus), player 2 with Start.</summary>
	static GameHost ToSelectionWithTwoPlayers()
	{
		GameHost host = ToMainMenu();
		// Player 1 joins through the touch message because pressing its buttons on the menus is
		// refused (J7 checks the log line for that). Player 2 joins with Start once the half
		// second has opened the selection screen.
		host.Command("send MainMenuHudController OnTouchStartBtn");
		Play.Run(0.5f);
		host.Command("p2 press Start");
		return host;
	}

	[Fact]
	public void J4_ATapDrivesTheCarInAndShowsTheMenuWhileTheLogoLoops()
	{
		GameHost host = ToPressStart();
		Assert.NotNull(GameObject.Find("Pressione_Start"));
		Assert.Null(GameObject.Find("MainMenuPanel"));
		host.Command("tap 640 360");
		Play.Run(1f);
		Assert.Null(GameObject.Find("Pressione_Start"));
		// One second after the tap, the car is still driving in, somewhere between -5.5 and -0.5.
		// Three more seconds bring it to 0.
		Assert.InRange(GameObject.Find("CAR_SPRITE").transform.position.x, -5.5f, -0.5f);
		Play.Run(3f);
		Assert.Equal(0f, GameObject.Find("CAR_SPRITE").transform.position.x, 3);
		Assert.Equal(MainMenuHudController.MainMenuSceneCurrentScreen.MainMenu, Menu.currentScreen);
		Assert.NotNull(GameObject.Find("Btn_Exit"));
		tk2dSpriteAnimator logo = GameObject.Find("Logo_Menu").GetComponent<tk2dSpriteAnimator>();
		int starts = 0;
		// Over 420 steps, this counts how often the Logo animation goes from not playing to
		// playing. Two starts show it loops rather than playing once.
		for (int i = 0; i < 420; i++)
		{
			bool was = logo.IsPlaying("Logo");
			Engine.Step();
			if (logo.IsPlaying("Logo") && !was) starts++;
		}
		Assert.Equal(2, starts);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J5_TheMenuButtonsOpenOptionsControlsCreditsAndTheQuitConfirmation()
	{
		GameHost host = ToMainMenu();
		Send(host, "OnTouchOptionsBtn");
		Assert.NotNull(GameObject.Find("OptionsPanel"));
		// Escape closes each screen before the next button is touched, so every panel is opened
		// from the main menu.
		host.Command("key Escape");
		Send(host, "OnTouchInstructionsBtn");
		Assert.Null(GameObject.Find("MainMenuPanel"));
		Assert.NotNull(GameObject.Find("Controls"));
		host.Command("key Escape");
		Send(host, "OnTouchCreditsBtn");
		// The credits run 6.5 s before player 2's Punch, and the log must then show the game's URL
		// being opened.
		Play.Run(6.5f);
		host.Command("p2 press Punch");
		Assert.Contains(Play.Log, l => l.EndsWith("[application] open URL http://game.example/jogo"));
		// The tap at 100 100 is the way out of the credits before the exit flow.
		host.Command("tap 100 100");
		Send(host, "OnTouchExitBtn");
		Assert.NotNull(GameObject.Find("QuitConfirmationPanel"));
		Send(host, "OnTouchCancelExitBtn");
		Assert.NotNull(GameObject.Find("MainMenuPanel"));
		Assert.False(Application.HasQuit);
		Send(host, "OnTouchExitBtn", "OnTouchConfirmExitBtn");
		Assert.True(Application.HasQuit);
		Assert.True(host.Quit);
		// After the quit, the host stops stepping: a further second of run time leaves
		// Engine.Frame unchanged.
		int frame = Engine.Frame;
		Play.Run(1f);
		Assert.Equal(frame, Engine.Frame);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J6_OptionsChangeVolumesTrackDifficultyTransparencyAndTheNextRunStartsWithThem()
	{
		string prefs = Path.GetTempFileName();
		GameHost host = ToMainMenu(prefs);
		// The asserts fit levels that start at 1 and fall 0.2 a step. Two SFX decreases give 0.6,
		// so bars up to SfxBar_3 stay drawn. One BGM step and one transparency step give 0.8. One
		// Next moves the difficulty from its default to Elite and the track to bgm_2.
		Send(host, "OnTouchOptionsBtn", "OnTouchSfxVolDec", "OnTouchSfxVolDec", "OnTouchBGMVolDec", "OnTouchNextTrack", "OnTouchNextDifficulty", "OnTouchTranspDec");
		Assert.Equal(0.6f, Info.GetSfxVolume(), 4);
		Assert.Equal(0.8f, Info.GetBgmVolume(), 4);
		Assert.Equal(0.8f, Info.GetTransp(), 4);
		Assert.Equal(GlobalInfo.GameDifficulty.Elite, Info.GetGameDifficulty());
		Assert.NotNull(GameObject.Find("SfxBar_3"));
		Assert.Null(GameObject.Find("SfxBar_4"));
		Assert.Equal("BGM 2", GameObject.Find("BGM_Name").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("bgm_2", Menu.hudBGMAudioSource.clip.name);
		Assert.Equal(0.8f, Menu.hudBGMAudioSource.volume, 4);

		// A second boot with the same file reads the stored values. The options screen then
		// rebuilds its bars and difficulty text from them, with no top bars and "Elite" shown.
		host = ToMainMenu(prefs);
		Assert.Equal(0.6f, Info.GetSfxVolume(), 4);
		Assert.Equal(GlobalInfo.GameDifficulty.Elite, Info.GetGameDifficulty());
		Send(host, "OnTouchOptionsBtn");
		Assert.Null(GameObject.Find("SfxBar_4"));
		Assert.Null(GameObject.Find("BgmBar_5"));
		Assert.Null(GameObject.Find("TranspBar_5"));
		Assert.Equal("Elite", GameObject.Find("Difficulty").GetComponent<tk2dTextMesh>().text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J7_TwoPlayersJoinMoveConfirmAndCancelAndTheChoiceLandsInTheRoster()
	{
		GameHost host = ToSelectionWithTwoPlayers();
		Assert.Equal(MainMenuHudController.MainMenuSceneCurrentScreen.CharacterSelection, Menu.currentScreen);
		// Right after joining, player 1 is on slot 0 and player 2 on slot 1.
		Assert.Equal(new[] { 0, 1 }, new[] { Menu.indexPlayer1, Menu.indexPlayer2 });
		host.Command("press Punch");
		// The host refuses player 1's Punch and logs why, so slot 0 stays not ready.
		Assert.EndsWith("player 1's controls are hidden: Punch can't be touched", Play.Log[Play.Log.Count - 1]);
		Assert.False(Menu.selectableCharacters[0].ready);
		Stick2(host, "right");
		Assert.Equal(2, Menu.indexPlayer2);
		// Punch gives slot 2's character to player 2 as master, and Jump hands it back to NONE.
		// Slot 0 never got one because player 1 never confirmed.
		host.Command("p2 press Punch");
		Assert.Equal(Id.PLAYER_2, Info.GetSelectableCharacter(2).GetMasterPlayerId());
		host.Command("p2 press Jump");
		Assert.Equal(Id.NONE, Info.GetSelectableCharacter(2).GetMasterPlayerId());
		Assert.False(Menu.selectableCharacters[2].ready);
		Assert.Equal(Id.NONE, Info.GetSelectableCharacter(0).GetMasterPlayerId());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J8_WhenEveryoneIsReadyTheStageLoadsBehindTheCarAndCameraWithTheChosenFighters()
	{
		GameHost host = ToSelectionWithTwoPlayers();
		host.Command("p2 press Punch");
		// Player 2 confirmed first, so player 1's touch on Juras is the last confirmation and
		// starts the move to the stage.
		host.Command("send MainMenuHudController OnTouchCharacterJuras");
		Play.Run(1.5f);
		Assert.True(GameObject.Find("Slot_Juras").transform.position.x < -3f);
		// Ten seconds after the choice, the stage scene is still not loaded and the car is driving
		// right. Three more seconds load it exactly once.
		Play.Run(8.5f);
		Assert.DoesNotContain(Play.Log, l => l.Contains("Fortaleza_Hud"));
		Assert.True(GameObject.Find("CAR_SPRITE").transform.position.x > 0f);
		Play.Run(3f);
		Assert.Single(Play.Log.FindAll(l => l.Contains("[scene] Fortaleza_Hud loaded")));
		// The car ends at x 16.95 with no parent, and the menu's additive parent object is gone
		// once the stage is up.
		Assert.Equal(16.95f, GameObject.Find("CAR_SPRITE").transform.position.x, 3);
		Assert.Null(GameObject.Find("CAR_SPRITE").transform.parent);
		Assert.Null(GameObject.Find(MainMenuHudController.MAIN_MENU_SCENE_ADDITIVE_ELEMENTS_PARENT_NAME));
		Assert.NotNull(StageController.Instance());
		// Slot 0 goes to player 1 and slot 1 to player 2, whose fighter is named Izzy.
		Assert.Equal(Id.PLAYER_1, Info.GetSelectableCharacter(0).GetMasterPlayerId());
		Assert.Equal(Id.PLAYER_2, Info.GetSelectableCharacter(1).GetMasterPlayerId());
		Assert.Equal("Izzy", Info.GetSelectableCharacter(1).GetPlayerController().str_name);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J9_TheKonamiCodeUnlocksMahAndTheNextRunShowsHerSelectable()
	{
		string prefs = Path.GetTempFileName();
		// A file of its own keeps the unlock for the second boot below.
		GameHost host = ToPressStart(prefs);
		Assert.False(Info.GetSelectableCharacter(GlobalInfo.ID_MAH).b_enabled);
		// The full code typed on the press-start screen enables Mah at once, shows the text and
		// starts the particles. After 3.1 s the text is gone.
		foreach (string k in konami) host.Command("key " + k);
		Assert.True(Info.GetSelectableCharacter(GlobalInfo.ID_MAH).b_enabled);
		Assert.NotNull(GameObject.Find("Konami_Text"));
		Assert.True(GameObject.Find("Konami_Particles").GetComponent<ParticleSystem>().isPlaying);
		Play.Run(3.1f);
		Assert.Null(GameObject.Find("Konami_Text"));

		host = ToMainMenu(prefs);
		host.Command("send MainMenuHudController OnTouchStartBtn");
		Play.Run(0.5f);
		// After the reboot, slot 5 is selectable and Mah's preview is shown, while Tetinha_Locked
		// is still found.
		Assert.True(Menu.selectableCharacters[5].isSelectable);
		Assert.NotNull(GameObject.Find("Mah_Preview"));
		Assert.NotNull(GameObject.Find("Tetinha_Locked"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ACursorMovesOverTheOtherPlayersSlotAndLockedSlotsAndWraps()
	{
		GameHost host = ToSelectionWithTwoPlayers();
		// From slot 1, a left push lands on 3, not on slot 0 where player 1 sits. A down push from
		// 3 lands on 1.
		Stick2(host, "left");
		Assert.Equal(3, Menu.indexPlayer2);
		Stick2(host, "down");
		Assert.Equal(1, Menu.indexPlayer2);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSelectedButtonIsOutlinedOnTheMenuTheOptionsAndTheQuitConfirmation()
	{
		GameHost host = ToMainMenu();
		Play.Run(0.1f);
		// Play.Shown reads the host's screenshot, so these checks cover what is drawn, not only
		// which objects exist.
		Assert.NotNull(Play.Shown("MainMenu_Outline"));
		Stick2(host, "down");
		Assert.NotNull(Play.Shown("MainMenu_Outline"));
		// After one down push, the outline sits exactly on the second menu button.
		Assert.Equal(Menu.mainMenuBtns[1].transform.position, GameObject.Find("MainMenu_Outline").transform.position);
		Send(host, "OnTouchOptionsBtn");
		// On the options screen, only one of the two outlines is drawn at a time, and the stick
		// moves it from SFX to BGM.
		Assert.Equal(new[] { "outline_sfx", null }, new[] { Play.Shown("Outline_Sfx"), Play.Shown("Outline_Bgm") });
		Stick2(host, "down");
		Assert.Equal(new[] { null, "outline_bgm" }, new[] { Play.Shown("Outline_Sfx"), Play.Shown("Outline_Bgm") });
		host.Command("key Escape");
		Send(host, "OnTouchExitBtn");
		Assert.NotNull(Play.Shown("Quit_Outline"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PlayerOneJoinsByTouchingACharacterAfterPlayerTwoJoinedFromTheMenuAndIsWaitedFor()
	{
		GameHost host = ToMainMenu();
		host.Command("p2 press Start");
		Play.Run(0.5f);
		// -1 means player 1 has not joined. Only player 2 pressed Start from the menu.
		Assert.Equal(new[] { -1, 1 }, new[] { Menu.indexPlayer1, Menu.indexPlayer2 });
		// The first touch on Juras joins player 1 on slot 0. The second, after player 2 has
		// confirmed, leads to a single load of the stage within 13 s.
		Send(host, "OnTouchCharacterJuras");
		Assert.Empty(Engine.Exceptions);
		Assert.Equal(0, Menu.indexPlayer1);
		host.Command("p2 press Punch");
		Play.Run(1.5f);
		Assert.Equal(-3f, GameObject.Find("Slot_Juras").transform.position.x, 3);
		Send(host, "OnTouchCharacterJuras");
		Play.Run(13f);
		Assert.Single(Play.Log.FindAll(l => l.Contains("[scene] Fortaleza_Hud loaded")));
		Assert.Equal(Id.PLAYER_1, Info.GetSelectableCharacter(0).GetMasterPlayerId());
		Assert.Equal(Id.PLAYER_2, Info.GetSelectableCharacter(1).GetMasterPlayerId());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void VolumesStopAtTheirEndsAndTheDifficultyWrapsAround()
	{
		GameHost host = ToMainMenu();
		// SFX is already at its top: one increase leaves 1 and id 5. From the default difficulty,
		// one Next gives Elite (as in J6) and a second gives Izzy. Prev then returns to Elite.
		Send(host, "OnTouchOptionsBtn", "OnTouchSfxVolInc", "OnTouchNextDifficulty", "OnTouchNextDifficulty");
		Assert.Equal(1f, Info.GetSfxVolume());
		Assert.Equal(5, Menu.currentSfxVolumeId);
		Assert.Equal(GlobalInfo.GameDifficulty.Izzy, Info.GetGameDifficulty());
		Send(host, "OnTouchPrevDifficulty");
		Assert.Equal(GlobalInfo.GameDifficulty.Elite, Info.GetGameDifficulty());
		// Seven decreases take BGM to 0 and no lower, with only BgmBar_0 still drawn.
		for (int i = 0; i < 7; i++) Send(host, "OnTouchBGMVolDec");
		Assert.Equal(0f, Info.GetBgmVolume());
		Assert.NotNull(GameObject.Find("BgmBar_0"));
		Assert.Null(GameObject.Find("BgmBar_1"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AWrongKeyStartsTheKonamiCodeOver()
	{
		GameHost host = ToPressStart();
		// At the ninth key, A comes in place of B, so the code fails and the trailing A does not
		// complete it. The full code typed afterwards still unlocks Mah, so the progress started
		// over.
		foreach (string k in new[] { "UpArrow", "UpArrow", "DownArrow", "DownArrow", "LeftArrow", "RightArrow", "LeftArrow", "RightArrow", "A", "B", "A" })
			host.Command("key " + k);
		Assert.False(Info.GetSelectableCharacter(GlobalInfo.ID_MAH).b_enabled);
		foreach (string k in konami) host.Command("key " + k);
		Assert.True(Info.GetSelectableCharacter(GlobalInfo.ID_MAH).b_enabled);
		Assert.Empty(Engine.Exceptions);
	}
}
