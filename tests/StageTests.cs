/*
 * Drives the Fortaleza_Hud stage through StageController and the players' PlayerStageInfo slots,
 * using the host's stick and button commands and Play.Run to advance time. The static properties
 * read the controller, the slots and the current fighter again on each use, so after a loss they
 * name the new fighter. Most tests start from Quiet, which loads the stage and defeats its
 * enemies, so only the mechanic under test acts. Positions, timings and HUD texts are compared
 * against fixed stage values.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using State = PlayerController.PLAYER_STATES;
using Slot = PlayerStageInfo.CURRENT_STATE;
using static Play;

/// <summary>The stage (Fortaleza_Hud): its start, the fighters' controls and moves, lives, timer, pause, HUD and camera.</summary>
public class StageTests
{
	static StageController Stage => StageController.Instance();
	static PlayerStageInfo P1 => Stage.GetPlayer1StageInfo();
	static PlayerStageInfo P2 => Stage.GetPlayer2StageInfo();
	static PlayerController Fighter => P1.GetCurrentPlayer();
	static Vector3 At => Fighter.transform.position;
	static Transform Cam => Stage.camControl_camera.transform;
	static Joystic_Mobile Stick1 => GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile;
	static float Outline => GameObject.Find("Btn_Outline").transform.localPosition.y;
	/// <summary>
	/// Counts MainMenu loads in the log. Reaching the stage through the menu already makes one, so
	/// a return to the menu makes it 2.
	/// </summary>
	static int MenuLoads => Log.FindAll(l => l.EndsWith("[scene] MainMenu loaded")).Count;
	/// <summary>
	/// Rounding to two places before Sign makes drift under 0.005 count as 0, so a straight move
	/// reads as zero on the other axis.
	/// </summary>
	static int Sign(float v) => System.Math.Sign(System.Math.Round(v, 2));

	static void Near(float x, float y, Vector3 v, int digits = 2) { Assert.Equal(x, v.x, digits); Assert.Equal(y, v.y, digits); }

	static GameHost Quiet(bool twoPlayers = false) { GameHost host = ToStage(twoPlayers); DefeatEnemies(); return host; }

	/// <summary>A finger on the stick dragged that way for the time, then lifted.</summary>
	static void Stick(GameHost host, string direction, float seconds, string player = "")
	{
		// player is "" or "p2 "; the 0.1 s after the lift lets the fighter settle before the
		// caller measures.
		host.Command(player + "stick " + direction);
		Run(seconds);
		host.Command(player + "stick none");
		Run(0.1f);
	}

	/// <summary>Player 1's fighter lost (its life to zero, as DropPlayer does), gone 1.5 s later.</summary>
	static void Lose() { P1.KillPlayer(); Run(2f); }

	[Fact]
	public void J12_TheDoorBreaksTheFightersSpawnAreWalkedInUnderAZoomAndTheDialogsCloseWithPunch()
	{
		GameHost host = ToStageLoad(true);
		Run(0.9f);
		// Before 0.9 s neither the door sprite nor the timer shows; new string[2] stands for two
		// nulls.
		Assert.Equal(new string[2], new[] { Shown("CarDoor"), Shown("StageTime") });
		Run(0.2f);
		Assert.Equal(new[] { "car_door", "car_nodoor" }, new[] { Shown("CarDoor"), Shown("Car") });
		Run(1f);
		Near(-1f, -2.5f, P2.GetCurrentPlayer().transform.position);
		Assert.Equal(new[] { "Juras", "Izzy", "100" }, new[] { Shown("P1_Name"), Shown("P2_Name"), Shown("StageTime") });
		tk2dCamera cam = Stage.camControl_camera.cam_mainCamera;
		float zoom = 1f;
		Vector3 zoomedAt = Vector3.zero;
		string typed = null;
		// Steps frame by frame, up to 900 frames, until the first dialog line is fully typed. It
		// records the highest zoom, where the camera was at that zoom, and the first partial text
		// longer than ten characters.
		for (int i = 0; i < 900 && Shown("DialogText") != "JURANDIR: Esse carro nao vai longe."; i++)
		{
			Engine.Step();
			if (cam.ZoomFactor > zoom) { zoom = cam.ZoomFactor; zoomedAt = cam.transform.position; }
			if ((Shown("DialogText") ?? "").Length > 10) typed = typed ?? Shown("DialogText");
		}
		Assert.InRange(zoom, 1.45f, 1.5f);
		Near(2f, -1f, zoomedAt);
		// The text grows one character at a time, so the first string over ten characters is the
		// 11-character "JURANDIR: E".
		Assert.Equal("JURANDIR: E", typed);
		Assert.Equal(new[] { 1f, 0f }, new[] { cam.ZoomFactor, cam.transform.position.x });
		Near(2f, -1.6f, At, 1);
		Near(2f, -2.5f, P2.GetCurrentPlayer().transform.position, 1);
		Run(2f);
		// The timer has not started during the dialog.
		Assert.Equal(Stage.f_stageTime, Stage.GetStageTime());
		// Punch moves on to the next line, Start finishes its typing, and player 2's Punch closes
		// the box, so either player and more than one button move the dialog on.
		host.Command("press Punch");
		Run(0.1f);
		Assert.StartsWith("IZZY: V", Shown("DialogText"));
		host.Command("press Start");
		Run(0.1f);
		Assert.Equal("IZZY: Vamos a pe, entao.", Shown("DialogText"));
		host.Command("p2 press Punch");
		Run(1f);
		Assert.Null(Shown("DialogBox"));
		// One second of clock has run since the box closed: with rate r, the time lies between
		// f_stageTime - 1.1r and f_stageTime - 0.9r.
		Assert.InRange(Stage.GetStageTime(), Stage.f_stageTime - 1.1f * Stage.f_decrementTimePercentage, Stage.f_stageTime - 0.9f * Stage.f_decrementTimePercentage);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J13_TheStickWalksTheFighterADoubleTapRunsAndTheButtonsAct()
	{
		// The private cache timer is read by reflection so the taps can be lined up with its
		// clearing.
		FieldInfo cacheTime = typeof(PlayerInput).GetField("f_currentTimeToClearDirectionalInputCash", BindingFlags.NonPublic | BindingFlags.Instance);
		GameHost host = Quiet();
		foreach (float gap in new[] { 0.5f, 0.05f })
		{
			// PlayerInput empties its directional cache every 0.3 s: the taps start as it does
			while ((float)cacheTime.GetValue(Fighter.playerIn_input) < 0.25f) Engine.Step();
			host.Command("stick left");
			Run(0.05f);
			host.Command("stick none");
			// A 0.05 s gap keeps both taps in one cache window and counts as a double tap; a 0.5 s
			// gap lets the cache clear between them, which gives a walk.
			Run(gap);
			host.Command("stick left");
			Run(0.1f);
			float x = At.x;
			Run(0.5f);
			// The stick knob sits at -0.5 while dragged fully left.
			Assert.Equal(-0.5f, Stick1.go_analogicCircle.transform.localPosition.x, 2);
			bool run = gap < 0.3f;
			Assert.Equal(run ? State.RUN : State.WALK, Fighter.GetPlayerState());
			// Over 0.5 s a walk covers about 0.5 units and a run about 1.0, so running is twice as
			// fast as walking.
			Assert.InRange(x - At.x, run ? 0.9f : 0.4f, run ? 1.1f : 0.6f);
			host.Command("stick none");
			Run(0.2f);
			Assert.Equal(State.IDLE, Fighter.GetPlayerState());
		}
		host.Command("press Punch");
		// Punch changes the state before any frame runs.
		Assert.Equal(State.ATTACK, Fighter.GetPlayerState());
		Assert.Equal("punch", Fighter.GetLastAttackInfo().str_attackAnimationName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J14_TheFighterWalksEightWaysStaysOnTheGroundOffTheBarrelAndInTheCameraAndJumps()
	{
		GameHost host = Quiet();
		foreach (string d in new[] { "left", "right", "up", "down", "upleft", "upright", "downleft", "downright" })
		{
			Vector3 from = At;
			Stick(host, d, 0.3f);
			Vector3 moved = At - from;
			// Each direction must move the fighter with the matching sign on each axis it names
			// and leave the other axis at zero.
			Assert.Equal((d.Contains("left") ? -1 : d.Contains("right") ? 1 : 0, d.Contains("up") ? 1 : d.Contains("down") ? -1 : 0), (Sign(moved.x), Sign(moved.y)));
		}
		// Each drag is held long enough to reach the lane limits: the top at -1.2 and the bottom
		// at -3.
		Stick(host, "up", 2f);
		Assert.Equal(-1.2f, At.y, 2);
		Stick(host, "down", 3.5f);
		Assert.Equal(-3f, At.y, 2);
		Stick(host, "left", 9f);
		// At the far left the fighter stops at -6.2 while the camera stays at 0.
		Near(-6.2f, 0f, new Vector2(At.x, Cam.position.x));
		Stick(host, "up", 3f);
		// On the top lane the barrel's wall stops the fighter between 8.4 and 8.5; after dropping
		// down a lane it gets past 9.6.
		Stick(host, "right", 16f);
		Assert.InRange(At.x, 8.4f, 8.5f);
		Stick(host, "down", 1.5f);
		Stick(host, "right", 1.5f);
		Assert.True(At.x > 9.6f);
		float lane = At.y;
		host.Command("press Jump");
		Run(0.3f);
		Assert.Equal(State.JUMP, Fighter.GetPlayerState());
		Assert.True(At.y > lane + 0.3f);
		Run(1f);
		Assert.Equal(State.IDLE, Fighter.GetPlayerState());
		// The landing puts the fighter back on the exact lane it jumped from.
		Assert.Equal(lane, At.y, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CalculateValidPointKeepsAPointOnTheGroundAndOutOfTheWalls()
	{
		Quiet();
		// The barrel's wall area is added to the fighter by hand, so CalculateValidPoint checks
		// against it.
		Fighter.AddWallArea(GameObject.Find("Wall_Barrel").GetComponent<MovimentationColliderInfo>().GetWallArea());
		// Each case holds the last point, the wanted point, the expected point and whether the
		// wall limited it. For example, (3, -3.5) below the ground is lifted to -3, (3, -0.5) is
		// lowered to -1.2, and (8.8, -1.6) inside the barrel falls back to the last x of 8.4 with
		// the wall flag set.
		var cases = new (float lx, float ly, float x, float y, float vx, float vy, bool wall)[]
		{
			(2f, -1.6f, 3f, -2f, 3f, -2f, false), (2f, -1.6f, 3f, -3.5f, 3f, -3f, false), (2f, -1.6f, 3f, -0.5f, 3f, -1.2f, false),
			(-7.9f, -2f, -9f, -2f, -8f, -2f, false), (8f, -2.5f, 9f, -2.5f, 9f, -2.5f, false),
			(8.4f, -1.6f, 8.8f, -1.6f, 8.4f, -1.6f, true), (9f, -2.1f, 9f, -1.9f, 9f, -2.1f, true), (9.6f, -1.6f, 9.2f, -1.6f, 9.6f, -1.6f, true),
		};
		foreach (var c in cases)
		{
			ValidPoint v = Fighter.CalculateValidPoint(new Vector2(c.lx, c.ly), new Vector2(c.x, c.y));
			// Rounding to three places absorbs float error in the result.
			Assert.Equal((c.vx, c.vy, c.wall), ((float)System.Math.Round(v.v2_point.x, 3), (float)System.Math.Round(v.v2_point.y, 3), v.b_inWallLimit));
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J21_ALostFighterCostsALifeThenAContinueAndPlayerTwoJoinsMidStage()
	{
		GameHost host = Quiet();
		PlayerController first = Fighter;
		float x = At.x;
		// After KillPlayer the old fighter object is destroyed within 1.6 s, and Unity's == then
		// reports it as null. A new fighter drops in from above near where the old one fell.
		P1.KillPlayer();
		Run(1.6f);
		Assert.True(first == null);
		Assert.Equal(2, P1.GetLives());
		Assert.InRange(At.x, x - 0.5f, x); // back where it fell, dropped from above
		Assert.True(At.y > -1.6f);
		Run(1f);
		Assert.Equal(-1.6f, At.y, 2);
		// Two more losses use up the last lives and move the slot to CONTINUE, with a 9 s
		// countdown and 2 continues shown.
		Lose();
		Lose();
		Assert.Equal(Slot.CONTINUE, P1.GetPlayerInfoState());
		Assert.Equal(new[] { "9", "(2)" }, new[] { Shown("P1_ContinueTime"), Shown("P1_ContinuesLeft") });
		// The first Punch opens character selection on the Juras thumb, and the second confirms
		// it, restoring 3 lives and spending a continue.
		host.Command("press Punch");
		Run(0.1f);
		Assert.Equal("thumb_juras", Shown("P1_SelectThumb"));
		host.Command("press Punch");
		Run(0.5f);
		Assert.Equal((Slot.IN_GAME, 3, 1, "Juras"), (P1.GetPlayerInfoState(), P1.GetLives(), P1.GetContinues(), Fighter.str_name));
		Assert.Equal(Stage.go_defaultSpawnPointPlayer1.transform.position.x, At.x, 2);
		host.Command("p2 press Start");
		Run(0.1f);
		// Juras is taken by player 1, so player 2's cursor shows him locked; a right drag moves it
		// to Izzy.
		Assert.Equal("thumb_juras_locked", Shown("P2_SelectThumb"));
		Stick(host, "right", 0.1f, "p2 ");
		Assert.Equal("thumb_izzy", Shown("P2_SelectThumb"));
		host.Command("p2 press Punch");
		Run(1f);
		Assert.Equal((Slot.IN_GAME, 3, "Izzy"), (P2.GetPlayerInfoState(), P2.GetLives(), Shown("P2_Name")));
		Near(-4f, -2.5f, P2.GetCurrentPlayer().transform.position);
		// Each stick follows its own finger: player 2's drag and lift leave player 1's drag alone
		host.Command("stick left");
		Run(0.1f);
		Stick(host, "right", 0.2f, "p2 ");
		Assert.Equal(-0.5f, Stick1.go_analogicCircle.transform.localPosition.x, 2);
		Assert.Equal(State.WALK, Fighter.GetPlayerState());
		host.Command("stick none");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LivesThenContinuesRunOutAndWithNobodyLeftTheGameOverLoadsTheMenu()
	{
		GameHost host = Quiet();
		// Two rounds of three losses each. GetContinues reads 2 after the first round and 1 after
		// the second, because a continue is taken between them.
		for (int round = 0; round < 2; round++)
		{
			for (int lives = 2; lives >= 0; lives--)
			{
				Lose();
				Assert.Equal(lives, P1.GetLives());
			}
			Assert.Equal((Slot.CONTINUE, 2 - round), (P1.GetPlayerInfoState(), P1.GetContinues()));
			if (round == 0) { host.Command("press Punch"); Run(0.1f); host.Command("press Punch"); Run(0.5f); }
		}
		// The countdown ends between 9 and 10 s and puts the slot into GAME_OVER. About 10 s later
		// the stage-wide label has replaced the player's, and within another 16 s the menu has
		// loaded a second time and the stage is gone.
		Run(9f);
		Assert.Equal(Slot.CONTINUE, P1.GetPlayerInfoState());
		Run(1f);
		Assert.Equal((Slot.GAME_OVER, "GAME OVER"), (P1.GetPlayerInfoState(), Shown("P1_GameOver")));
		Run(10f);
		Assert.Equal(new[] { "GAME OVER", null }, new[] { Shown("GameOverLabel"), Shown("P1_GameOver") });
		Run(16f);
		Assert.Equal(2, MenuLoads);
		Assert.Null(Stage);
		Assert.NotNull(Object.FindObjectOfType<MainMenuHudController>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J22_TheTimerCountsDownAndBlinksRedNearItsEnd()
	{
		Quiet();
		float t = Stage.GetStageTime(), rate = Stage.f_decrementTimePercentage;
		Run(5f);
		// The time drops by rate per second, and the label shows its ceiling, so a time of 10.7
		// reads "11".
		Assert.Equal(t - 5f * rate, Stage.GetStageTime(), 1);
		Assert.Equal(Mathf.Ceil(Stage.GetStageTime()).ToString(), Shown("StageTime"));
		// Runs until 10.2 units remain, where the label reads "11" and is still white; half a
		// second later it has turned red.
		Run((Stage.GetStageTime() - 10.2f) / rate);
		tk2dTextMesh time = GameObject.Find("StageTime").GetComponent<tk2dTextMesh>();
		Assert.Equal(Color.white, time.color);
		Assert.Equal("11", Shown("StageTime"));
		Run(0.5f);
		Assert.Equal(Color.red, time.color);
		Renderer text = time.GetComponent<Renderer>();
		int shown = 0, hidden = 0;
		// Over 60 frames the text renderer blinks and is hidden on 25 to 35 of them; Shown returns
		// null exactly while the renderer is disabled.
		for (int i = 0; i < 60; i++)
		{
			Engine.Step();
			Assert.Equal(text.enabled, Shown("StageTime") != null);
			if (text.enabled) shown++; else hidden++;
		}
		Assert.InRange(hidden, 25, 35);
		Assert.Equal(60, shown + hidden);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AtTheEndOfTheTimerEveryoneIsDroppedWithoutContinuesNobodyJoinsAndTheGameOverFollows()
	{
		GameHost host = Quiet();
		// Runs the whole remaining time plus 0.1 s, so the clock reaches 0 and stays there.
		Run(Stage.GetStageTime() / Stage.f_decrementTimePercentage + 0.1f);
		Assert.Equal(0f, Stage.GetStageTime());
		Assert.Equal("0", GameObject.Find("StageTime").GetComponent<tk2dTextMesh>().text);
		// The time-out takes every life and continue at once: both slots go to GAME_OVER and the
		// fighter is DEAD.
		Assert.Equal((Slot.GAME_OVER, 0, 0, State.DEAD), (P1.GetPlayerInfoState(), P1.GetLives(), P1.GetContinues(), Fighter.GetPlayerState()));
		Assert.Equal(Slot.GAME_OVER, P2.GetPlayerInfoState());
		Assert.True(Stage.GetGameOverInAction());
		Run(2f);
		// Player 2's Start after the time-out does not join, and the clock stays at 0.
		host.Command("p2 press Start");
		Run(0.1f);
		Assert.Equal((Slot.GAME_OVER, 0f), (P2.GetPlayerInfoState(), Stage.GetStageTime()));
		Run(2.5f);   // the game over's 5 s (f_gameOverTimeBase) from the time-out
		Assert.Null(Shown("GameOverBG"));
		Run(0.5f);
		Assert.NotNull(Shown("GameOverBG"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J23_StartPausesUpAndDownChooseResumeGoesOnAndQuitLoadsTheMenu()
	{
		GameHost host = Quiet();
		host.Command("press Start");
		Run(0.1f);
		// The pause takes effect within the 0.1 s, and the time read then must stay the same over
		// the next second.
		float t = Stage.GetStageTime();
		Run(1f);
		Assert.Equal((true, t), (Stage.GamePaused(), Stage.GetStageTime()));
		Assert.Equal(new[] { "btn_resume", "btn_quit" }, new[] { Shown("Btn_Resume"), Shown("Btn_Quit") });
		// The on-screen stick is hidden while the game is paused.
		Assert.False(Stick1.gameObject.activeSelf);
		// Player 2's stick moves the outline between the items: down to quit at -0.5 and back up
		// to resume at 0.5.
		Stick(host, "down", 0.1f, "p2 ");
		Assert.Equal(-0.5f, Outline, 2);
		Stick(host, "up", 0.1f, "p2 ");
		Assert.Equal(0.5f, Outline, 2);
		host.Command("send InGameHud OnTouchResumeBtn");
		Run(1f);
		Assert.False(Stage.GamePaused());
		Assert.Null(Shown("Btn_Resume"));
		// After resuming the clock runs again; Escape then pauses the game as Start did.
		Assert.True(Stage.GetStageTime() < t);
		Assert.True(Stick1.gameObject.activeSelf);
		host.Command("key Escape");
		Run(0.1f);
		Assert.True(Stage.GamePaused());
		host.Command("send InGameHud OnTouchExitBtn");
		Run(1f);
		Assert.Equal(2, MenuLoads);
		Assert.Null(Stage);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThePauseMenusKeysOnlyResumeTheQuitChoiceIsTakenByItsTouchItem()
	{
		GameHost host = Quiet();
		// Escape and player 2's Jump each close the pause even with quit highlighted, so these
		// keys never choose quit.
		foreach (string resume in new[] { "key Escape", "p2 press Jump" })
		{
			host.Command("key Escape");
			Run(0.2f);
			Stick(host, "down", 0.1f, "p2 ");
			Assert.Equal(-0.5f, Outline, 2);
			host.Command(resume);
			Run(1f);
			Assert.False(Stage.GamePaused());
		}
		host.Command("key Escape");
		Run(0.2f);
		Stick(host, "down", 0.1f, "p2 ");
		// A second down wraps the outline back to resume at 0.5, and no menu load follows; only
		// the touch item quits.
		Stick(host, "down", 0.1f, "p2 ");
		Assert.Equal(0.5f, Outline, 2);
		Assert.Equal(1, MenuLoads);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J24_TheHudShowsPortraitByLifeNameBarsLivesAndScore()
	{
		Quiet();
		Assert.Equal(new[] { "Juras_high", "Juras", "x3", P1.GetPoints().ToString("0000") },
			new[] { Shown("P1_Face"), Shown("P1_Name"), Shown("P1_Lives"), Shown("P1_Score") });
		Assert.True(P1.GetPoints() > 0);
		tk2dSlicedSprite hp = GameObject.Find("P1_HP").GetComponent<tk2dSlicedSprite>();
		tk2dSlicedSprite special = GameObject.Find("P1_Special").GetComponent<tk2dSlicedSprite>();
		// The full bars are 55 wide for health and 42 for special.
		Assert.Equal(new[] { 55f, 42f }, new[] { hp.dimensions.x, special.dimensions.x });
		// Each hit first shows the damage face, then after 2 s the face for the health left. 40
		// damage leaves 60 and a bar of 55 × 0.6 = 33; 30 more leaves 30 and a bar of 55 × 0.3 =
		// 16.5.
		foreach (var (damage, face, bar) in new[] { (40f, "Juras_medium", 33f), (30f, "Juras_low", 16.5f) })
		{
			Fighter.ReceiveHit(new AttackInfo { f_damage = damage }, At + Vector3.right, null);
			Run(0.05f);
			Assert.Equal("Juras_damage", Shown("P1_Face"));
			Run(2f);
			Assert.Equal(face, Shown("P1_Face"));
			Assert.Equal(bar, hp.dimensions.x, 1);
		}
		P1.KillPlayer();
		Run(0.1f);
		// Right after the loss the lives still read x3 and the special bar is empty; the new
		// fighter brings the full face and bar, with x2 lives.
		Assert.Equal(new[] { "Juras_dead", "x3" }, new[] { Shown("P1_Face"), Shown("P1_Lives") });
		Assert.Equal(0f, special.dimensions.x);
		Run(2f);
		Assert.Equal(new[] { "Juras_high", "x2" }, new[] { Shown("P1_Face"), Shown("P1_Lives") });
		Assert.Equal(55f, hp.dimensions.x);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J25_TheCameraFollowsTheLeaderInsideTheLimitsWithTheParallaxAndShakesTheBackdrop()
	{
		GameHost host = Quiet();
		Transform sky = GameObject.Find("Sky").transform;
		// Near the left edge the camera and the sky stay at 0. Walking right, the camera trails
		// the fighter by about 0.5, and the sky moves at half the camera's x.
		Stick(host, "left", 2f);
		Near(0f, 0f, new Vector2(Cam.position.x, sky.position.x));
		Stick(host, "right", 5f);
		Assert.InRange(Cam.position.x, At.x - 0.6f, At.x - 0.4f);
		Assert.True(Cam.position.x > 4f);
		Assert.Equal(Cam.position.x / 2f, sky.position.x, 1);
		float camX = Cam.position.x;
		Run(1f);
		// While the fighter stands still the camera keeps its x.
		Assert.Equal(camX, Cam.position.x);
		Transform backdrop = GameObject.Find("Backdrop").transform;
		Vector3 rest = backdrop.position;
		Stage.camControl_camera.MakeShake();
		float moved = 0f;
		// Tracks the backdrop's largest vertical offset over 30 frames of the shake; it must lie
		// between 0.02 and 0.1, and the backdrop must be back at rest 2 s later.
		for (int i = 0; i < 30; i++) { Engine.Step(); moved = Mathf.Max(moved, Mathf.Abs(backdrop.position.y - rest.y)); }
		Assert.InRange(moved, 0.02f, 0.1f);
		Run(2f);
		Assert.Equal(rest, backdrop.position);
		Assert.Empty(Engine.Exceptions);
	}
}
