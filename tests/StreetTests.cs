/*
 * Plays the street stage through its truck event chain, its scenery triggers, its music crossfades
 * and its ending. Enemies are put down with HitAllEnemies so the walk is not held up. The
 * constructor hooks AudioSource.Played so that each sound played lands in sounds as "clip volume",
 * and Dispose removes the hook and stops any server. Walk and Wait advance in fixed steps until a
 * condition holds and then assert it, so a timeout fails at the call. Teleport and Cam set the
 * camera directly at an x to test position-driven behaviour without walking.
 */
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using State = Truck.CURRENT_STATE;
using static PlayerController.PLAYER_STATES;

/// <summary>J26-J29 and J31 on the street: player 1 walked by the stick, the enemies put down at once (their fights are issue 7's).</summary>
public class StreetTests : IDisposable
{
	readonly List<string> sounds = new List<string>();
	StudioServer server;
	/// <summary>
	/// Volumes are formatted with two places in the invariant culture, so a clip at full volume is
	/// recorded as "truck_hit 1.00" in any locale.
	/// </summary>
	public StreetTests() { AudioSource.Played = (s, c, v) => sounds.Add(c.name + " " + v.ToString("0.00", CultureInfo.InvariantCulture)); }
	/// <summary>
	/// Only the video store test sets server; the null check covers the other tests.
	/// </summary>
	public void Dispose() { AudioSource.Played = null; server?.Stop(); Application.ServerAddress = null; }

	static StageController Stage => StageController.Instance();
	static PlayerController P1 => Stage.GetCurrentPlayerList()[0];
	static Truck Truck => Object.FindObjectOfType<Truck>();
	static ExecutionEventsController Chain(string name) => Get<ExecutionEventsController>(name);
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static AudioSource Source(string name) => Get<AudioSource>(name);
	static float CamX => Camera.main.transform.position.x;
	static bool Up(string name) => GameObject.Find(name) != null;
	static bool Dialog => Up("DialogBox") || Up("TruckDialogBox") || Up("EndingDialogBox");
	static string Text(string name) => Get<tk2dTextMesh>(name).text;
	/// <summary>
	/// Hits every enemy with player 1's special attack, and does nothing when no enemy is up.
	/// </summary>
	static void Kill() { if (Stage.GetCurrentEnemyList().Count > 0) Stage.HitAllEnemies(P1, P1.info_attacks.attackInfo_special); }
	static void Do(GameHost host, params string[] lines) { foreach (string line in lines) host.Command(line); }
	/// <summary>
	/// Sets the main camera's x directly, with y at 0 and z at -10, then runs for the given time so
	/// the triggers read the new view.
	/// </summary>
	static void Cam(float x, float seconds = 0.3f) { Camera.main.transform.position = new Vector3(x, 0f, -10f); Play.Run(seconds); }

	/// <summary>Runs until the condition holds, closing dialogs with Punch.</summary>
	static void Wait(GameHost host, Func<bool> until, float seconds = 30f, bool punch = true)
	{
		// Advances in 0.1 s steps up to seconds; when punch is set, any open dialog box gets a
		// Punch at each step.
		for (float t = 0; t < seconds && !until(); t += 0.1f)
		{
			if (punch && Dialog) host.Command("press Punch");
			Play.Run(0.1f);
		}
		Assert.True(until());
	}

	/// <summary>Walks player 1 right on the lower lane until the condition holds, putting down the enemies.</summary>
	static void Walk(GameHost host, Func<bool> until, bool kill = true, Action each = null)
	{
		// Up to 600 quarter-second steps, 150 s in all. Each step releases the stick, then presses
		// Punch if a dialog is up, drags down-right while the fighter is above -2.3, or drags
		// right once it is on the lower lane.
		for (int i = 0; i < 600 && !until(); i++)
		{
			if (kill) Kill();
			host.Command("stick none");
			host.Command(Dialog ? "press Punch" : P1.transform.position.y > -2.3f ? "stick downright" : "stick right");
			Play.Run(0.25f);
			each?.Invoke();
		}
		host.Command("stick none");
		Assert.True(until());
	}

	/// <summary>A controlled start: Wave1 put down, the later waves and the truck off, camera and fighters at x.</summary>
	static void Teleport(float x)
	{
		// The kill and a 2 s run come before the later waves and the truck event are deactivated.
		Kill();
		Play.Run(2f);
		foreach (string name in new[] { "Wave2", "Wave3", "Wave4", "TruckEvent" }) GameObject.Find(name).SetActive(false);
		Cam(x, 0f);
		// Each fighter is placed at x + 1 and keeps its y.
		foreach (PlayerController p in Stage.GetCurrentPlayerList()) p.transform.position = new Vector3(x + 1f, p.transform.position.y, 0f);
	}

	[Fact]
	public void J26_TheTruckComesInDrivesBreaksDownCreepsRunsOverAFighterAndEndsWithTheMusic()
	{
		GameHost host = Play.ToStage();
		// Walks until the truck leaves OUT_GAME, which starts its chain.
		Walk(host, () => Truck.GetState() != State.OUT_GAME);
		// A Kick while the truck is shown leaves the fighter IDLE.
		Do(host, "press Kick", "run 0.3");
		Assert.Equal((true, IDLE), (Truck.sprAnim_animator.gameObject.activeSelf, P1.GetPlayerState()));
		// Step 11 is the last step of the chain. Moving up puts the fighter in the truck's path,
		// so the truck hits it and takes life.
		Wait(host, () => Chain("TruckChain").i_currentEventStep == 11);
		Do(host, "stick up", "run 0.3", "stick none");
		Wait(host, () => sounds.Contains("truck_hit 1.00"), 5f);
		Assert.True(P1.GetCurrentLife() < 100f);
		// Within 1 s of the hit the truck is IDLE, and later it breaks down at x 31.
		Wait(host, () => Truck.GetState() == State.IDLE, 1f);
		Wait(host, () => Truck.GetState() == State.BROKEN);
		Assert.Equal(31f, Truck.transform.position.x, 2);
		// Walks without killing until enemies appear. The truck then creeps past 31.5 with its
		// failed-start sound and leaves the game at 47.
		Walk(host, () => Stage.GetCurrentEnemyList().Count > 0, false);
		Wait(host, () => Truck.transform.position.x > 31.5f, 12f);
		Assert.Contains("truck_start_fail 1.00", sounds);
		Walk(host, () => Truck.GetState() == State.OUT_GAME);
		Assert.Equal(47f, Truck.transform.position.x, 2);
		Play.Run(2.5f);
		// 2.5 s after the truck leaves, BGM_Ponte is playing and ACPB_SERTAO has stopped.
		Assert.Equal((true, false), (Source("BGM_Ponte").isPlaying, Source("ACPB_SERTAO").isPlaying));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheTruckGoesBerserkPastItsWavesLimitAndEndsTheGame()
	{
		GameHost host = Play.ToStage();
		Walk(host, () => Truck.GetState() == State.BROKEN);
		// Moving down takes the fighter out of the truck's path.
		Do(host, "stick down", "run 1");
		Walk(host, () => Stage.GetCurrentEnemyList().Count > 0, false);
		// Waiting up to 40 s with the wave's enemies still up lets the truck pass its limit: the
		// final horn sounds and it drives right from past 37.9.
		Wait(host, () => sounds.Contains("truck_final_horn 1.00"), 40f);
		Assert.Equal((true, State.GO_RIGHT), (Truck.transform.position.x > 37.9f, Truck.GetState()));
		Kill();   // Wave3, the wave in play, is blocked: its last enemy down does not end it
		Play.Run(1f);
		// With the wave blocked, no enemy remains, the GO arrow stays hidden and the camera's left
		// limit stays at 32.
		Assert.Equal((0, false, 32f), (Stage.GetCurrentEnemyList().Count, Up("GOArrow"), Stage.camControl_camera.GetWaveLimitLeft()));
		Wait(host, () => Stage.hudController_inGameHud.gameOverWindow.activeSelf, 15f);
		// The game over comes with the truck far to the right, past x 130.
		Assert.True(Truck.transform.position.x > 130f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFighterLostAsTheTruckBreaksDownLeavesTheBreakdownToEnd()
	{
		GameHost host = Play.ToStage();
		Walk(host, () => Truck.GetState() == State.START_BROKEN);
		// Losing the fighter during START_BROKEN does not stop the breakdown: the truck still
		// reaches BROKEN at 31.
		P1.KillPlayer();
		Play.Run(1f);
		Assert.Equal(DEAD, P1.GetPlayerState());
		Assert.Equal((State.BROKEN, 31.0), (Truck.GetState(), Math.Round(Truck.transform.position.x, 2)));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J27_TheTruckIntroRunsEachKindInTurnWithItsListeners()
	{
		GameHost host = Play.ToStage();
		Walk(host, () => Truck.GetState() != State.OUT_GAME);
		ExecutionEventsController chain = Chain("TruckChain");
		// seen records each step the chain passes. until advances 1/60 s at a time, up to 600
		// frames, until the step reaches n, and adds each new step it sees.
		var seen = new List<int> { chain.i_currentEventStep };
		Action<int> until = n =>
		{
			for (int f = 0; f < 600 && chain.i_currentEventStep < n; f++) { Play.Run(1f / 60f); if (seen.Last() != chain.i_currentEventStep) seen.Add(chain.i_currentEventStep); }
			Assert.Equal(n, chain.i_currentEventStep);
		};
		Play.Run(0.5f);
		Assert.StartsWith("MOTORISTA: Abram", Text("TruckDialogText"));
		Do(host, "press Punch", "run 0.1");
		// The first Punch only completes the line's typing and the step stays 0; the second Punch
		// moves the chain on.
		Assert.Equal(("MOTORISTA: Abram caminho, o caminhao vai passar!", 0), (Text("TruckDialogText"), chain.i_currentEventStep));
		host.Command("press Punch");
		until(1);
		GameObject chicken = GameObject.Find("Chicken");
		until(2);
		// By step 2 the chicken has run to about (29.5, -2.9) and has been hidden.
		Assert.True(!chicken.activeSelf && Vector3.Distance(new Vector3(29.5f, -2.9f, 0f), chicken.transform.position) <= 0.1f);
		until(4);
		// Unity's Vector3 == compares within a small tolerance, so this checks the truck's stop
		// point.
		Assert.True(new Vector3(23f, -1.5f, 0f) == Truck.transform.position);
		Assert.True(Get<tk2dSpriteAnimator>("Truck_Driver").IsPlaying("Acena"));
		until(5);
		Assert.Contains("truck_long_horn 1.00", sounds);
		until(7);
		Assert.Equal(1f, Play.Alpha("Sign_Escolta"));
		Play.Run(0.3f);
		tk2dCamera cam = Camera.main.GetComponent<tk2dCamera>();
		// During the zoom the HUD is unparented; it is put back under the camera once the zoom
		// returns to 1.
		Assert.Equal((true, null), (cam.ZoomFactor > 1f, Stage.hudController_inGameHud.transform.parent));
		until(8);
		Assert.Equal((1f, cam.transform), (cam.ZoomFactor, Stage.hudController_inGameHud.transform.parent));
		until(9);
		Assert.Equal(1f, Truck.audioClipPB_engine.acp_audioClip.f_volume);
		// A Punch after 1 s moves the chain past step 9.
		Do(host, "run 1", "press Punch");
		until(10);
		Assert.Equal((State.GO_RIGHT, false), (Truck.GetState(), Up("GOArrow")));
		until(11);
		Assert.True(Up("GOArrow"));
		// Steps 0 to 11 appear in order except 3, which starts and ends within a single frame step
		// and is never seen.
		Assert.Equal(Enumerable.Range(0, 12).Except(new[] { 3 }), seen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheIntrosGoOnPastAStoppedFighterADialogsChildAFastPathAnEarlierFrameEventAndASilentHorn()
	{
		GameHost host = Play.ToStageLoad();
		Get<MovePlayerEvent>("MoveP1").go_targetPosition.transform.position = new Vector3(2f, -3.2f, 0f); // below the ground's edge
		// The clock being below f_stageTime shows the intro ended and the timer runs, even with
		// the walk-in target moved off the ground.
		Wait(host, () => Stage.GetStageTime() > 0f && Stage.GetStageTime() < Stage.f_stageTime, 40f);
		// After the intro, player 1's input is bound to the global keys.
		Assert.Equal(GlobalInfo.Instance().GetPlayer1InputKeys(), P1.playerIn_input.keys_userInputKeys);
		// Each change alters one event of the truck intro: a child is added to its dialog, the
		// chicken runs slower, the driver's wave ends on a frame event at frame 3 instead of at
		// the animation's end, and the horn has no clip and does not wait for its audio.
		Get<DialogEvent>("Truck_Dialog").list_eventsChildren.Add(new GameObject("Truck_Dialog_Child").AddComponent<DispatcherListenersEvent>());
		Get<MoveEvent>("Chicken_Run").f_speed = 0.5f;
		AnimationEvent wave = Get<AnimationEvent>("Driver_Wave");
		(wave.b_endAnimationsFinishEvent, wave.b_triggerAnimationFinishEvent) = (false, true);
		tk2dSpriteAnimationFrame[] frames = wave.sprAnim_animator.GetClipByName("Acena").frames;
		(frames[1].triggerEvent, frames[1].eventInfo, frames[3].triggerEvent, frames[3].eventInfo) = (true, "Mao", true, "EndEvent");
		PlayAudioEvent horn = Get<PlayAudioEvent>("Truck_Horn");
		(horn.b_completeEventAudioFinish, horn.audioClipP_audioClip.audioC_audioClip) = (false, null);
		Walk(host, () => Truck.GetState() != State.OUT_GAME);
		ExecutionEventsController chain = Chain("TruckChain");
		// The chain must still reach each of these steps within 10 s.
		foreach (int step in new[] { 1, 2, 5, 6, 11 }) Wait(host, () => chain.i_currentEventStep >= step, 10f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J28_EachTriggerFiresInViewOrRange()
	{
		GameHost host = Play.ToStage();
		tk2dSpriteAnimator neon = Get<tk2dSpriteAnimator>("Neon"), dog = Get<tk2dSpriteAnimator>("Dog");
		GameObject rat = GameObject.Find("Rat"), boat = GameObject.Find("Navio");
		var clips = new List<string>();
		bool boatOnScreen = false;
		// Walks until the camera reaches x 53.2. It collects the neon and dog clips in the order
		// they first play and notes whether the boat is ever parented to the camera 6.38 to its
		// right.
		Walk(host, () => CamX >= 53.2f, true, () =>
		{
			foreach (tk2dSpriteAnimator a in new[] { neon, dog })
				if (a.CurrentClip != null && !clips.Contains(a.CurrentClip.name)) clips.Add(a.CurrentClip.name);
			boatOnScreen |= boat.transform.parent == Camera.main.transform && Mathf.Abs(boat.transform.position.x - CamX - 6.38f) < 0.01f;
		});
		Assert.Equal(new[] { "Acesa", "Apagada", "Late", "Abana" }, clips);
		Assert.Contains(new[] { "Poeira_Ar", "Poeira_Chao", "Poeira_Voo" }, n => Get<ParticleSystem>(n).isPlaying);
		Assert.Contains("rat 1.00", sounds);
		// The rat has ended its run at (13, -1.3) and been hidden.
		Assert.True(!rat.activeSelf && Vector3.Distance(new Vector3(13f, -1.3f, 0f), rat.transform.position) < 0.05f);
		Assert.Equal((false, true), (Up("VomitaBoy_Sprite"), Up("Vomit")));
		foreach (string sky in new[] { "Bridge0_Sky", "Bridge0_Cloud", "Bridge1_Sky", "Bridge1_Cloud" }) Assert.True(Play.Alpha(sky) <= 0.05f);
		// By the end the boat is no longer parented to the camera.
		Assert.Equal((true, null), (boatOnScreen, boat.transform.parent));
		Assert.Equal((false, true), (Source("BGM_Ponte").isPlaying, Source("BGM_Noite").isPlaying));
		// The night music ends at a volume of 0.6.
		Assert.Equal(0.6f, Source("BGM_Noite").volume, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheRatRunsItsPathAtAnySpeedAndHidesAtItsEnd()
	{
		GameHost host = Play.ToStage();
		GameObject rat = GameObject.Find("Rat");
		rat.GetComponent<Rat>().speed = 0.1f;   // its last point 15.3 steps from the first
		Walk(host, () => !rat.activeSelf);
		Assert.True(CamX < 15f);   // hidden by its own run's end, not by going out of view
		Assert.True(Vector3.Distance(new Vector3(13f, -1.3f, 0f), rat.transform.position) < 0.01f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J29_TheVideoStoreLocksPlaysGlassAndDialogLogsAndLoadsTheMenu()
	{
		// Same free-port probe as ServerTests; the temp file is empty, so no character is
		// unlocked.
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new StudioServer { Output = line => { } };
		server.Start(port, System.IO.Path.GetTempFileName());
		Application.ServerAddress = "http://127.0.0.1:" + port;
		GameHost host = Play.ToStage();
		tk2dSpriteAnimator store = Get<tk2dSpriteAnimator>("Locadora_Vitrine");
		Walk(host, () => store.CurrentClip != null);
		Do(host, "press Kick", "run 0.2");
		// A Kick at the store window leaves the fighter IDLE and hides player 1's HUD.
		Assert.Equal((IDLE, false), (P1.GetPlayerState(), Up("P1_InGame")));
		// punch is false here, so the ending dialog is not skipped.
		Wait(host, () => Up("EndingDialogBox"), 3f, false);
		// The glass sounds are two knocks and then the break, in that order.
		Assert.Equal(new[] { "glass_knock 1.00", "glass_knock 1.00", "glass_break 1.00" }, sounds.Where(n => n.StartsWith("glass")));
		Play.Run(1.5f);
		Assert.Equal("JURANDIR: Seu Roberto, a fita ta aqui!", Text("EndingDialogText"));
		Do(host, "press Punch", "run 0.5");
		// One Punch ends the dialog, and MainMenu loads for the second time.
		Assert.Equal(2, Play.Log.Count(l => l.EndsWith("[scene] MainMenu loaded")));
		// The end of the game is logged as a Gameplay_Normal Fim_Jogo event.
		lock (server.Requests) Assert.Contains(server.Requests, r => Uri.UnescapeDataString(r).Contains("*Gameplay_Normal*Fim_Jogo)"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J31_SoundsFollowTheVolumeOptions()
	{
		GameHost host = Play.Start();
		// Two SFX decreases and one BGM decrease; the asserted volumes show SFX at 0.6 and music
		// at 0.8 after them.
		string[] menu = { "OnTouchOptionsBtn", "OnTouchSfxVolDec", "OnTouchSfxVolDec", "OnTouchBGMVolDec" };
		// The menu is driven as one list of host commands: the splash and controls screens, each
		// option touch followed by 0.3 s, Escape back, start, then Juras.
		foreach (string line in new[] { "run 14", "send InputHudController GenericConfirmButton", "run 1.5", "tap 640 360", "run 4" }
			.Concat(menu.SelectMany(m => new[] { "send MainMenuHudController " + m, "run 0.3" }))
			.Concat(new[] { "key Escape", "run 0.5", "send MainMenuHudController OnTouchStartBtn", "run 0.5", "send MainMenuHudController OnTouchCharacterJuras" }))
			host.Command(line);
		Wait(host, () => Stage != null && Stage.GetStageTime() < Stage.f_stageTime, 60f);
		Walk(host, () => Truck.GetState() != State.OUT_GAME);
		Assert.Contains("car_fail 0.60", sounds);
		Assert.Contains("truck_start 0.60", sounds);
		Assert.Contains("truck_engine 0.24", sounds);
		Wait(host, () => Chain("TruckChain").i_currentEventStep == 9);
		Assert.Contains("truck_long_horn 0.60", sounds);
		Assert.Equal(0.8f, Source("Truck_Engine").volume, 3);
		// Setting the BGM volume to 0.4 reaches the playing sources within 0.1 s. The engine
		// follows it directly, and ACPB_SERTAO scales it by its own clip volume.
		GlobalInfo.Instance().SetBgmVolume(0.4f);
		Play.Run(0.1f);
		Assert.Equal(0.4f, Source("Truck_Engine").volume, 3);
		Assert.Equal(0.4f * Get<AudioClipPlusBehaviour>("ACPB_SERTAO").acp_audioClip.f_volume, Source("ACPB_SERTAO").volume, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ViewAndRangeFireInAndOutAtTheirEdgesAfterTheirDelays()
	{
		Play.ToStage();
		Teleport(3f);
		DispatcherTrigger neon = Get<DispatcherTrigger>("Dispatcher_Neon");
		ParticleEnvRandomizator dust = Get<ParticleEnvRandomizator>("Poeira");
		Play.Run(0.5f);
		// With the camera at 3 the neon is out of view. At 3.2 it is in view but reports so only
		// after a delay: false after 0.1 s, true after 0.2 s more, when Acesa plays.
		Assert.False(neon.InFrustum());
		Cam(3.2f, 0.1f);
		Assert.False(neon.InFrustum());
		Play.Run(0.2f);
		Assert.Equal((true, true), (neon.InFrustum(), Get<tk2dSpriteAnimator>("Neon").IsPlaying("Acesa")));
		// The dust's range starts between camera x 10.9 and 11 and ends between 17 and 17.1. At 17
		// the neon is out of view and has switched to Apagada.
		Cam(10.9f);
		Assert.False(dust.InObjectRange());
		Cam(11f);
		Assert.True(dust.InObjectRange());
		Cam(17f);
		Assert.Equal((true, false, true), (dust.InObjectRange(), neon.InFrustum(), Get<tk2dSpriteAnimator>("Neon").IsPlaying("Apagada")));
		Cam(17.1f);
		Assert.False(dust.InObjectRange());
		Cam(14f);
		Assert.Equal((true, true), (dust.InObjectRange(), neon.InFrustum()));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheCrossfadesSharesFollowTheCameraBetweenTheMarkers()
	{
		Play.ToStage();
		Teleport(49.5f);
		// These are the clip volumes the crossfade writes.
		AudioClipPlus ponte = Get<AudioClipPlusBehaviour>("BGM_Ponte").acp_audioClip, noite = Get<AudioClipPlusBehaviour>("BGM_Noite").acp_audioClip;
		Play.Run(0.3f);
		Func<(double, double)> shares = () => (Math.Round(ponte.f_volume, 3), Math.Round(noite.f_volume, 3));
		// The night share rises 0.2 per unit of camera x: 0.1 at 50.5, 0.36 at 51.8 and its full
		// 0.6 at 53. Ponte falls from 0.833 at 49.5 to 0.5 at 50.5 and reaches 0 by 51.8.
		Assert.Equal((0.833, 0.0), shares());
		Cam(50.5f);
		Assert.Equal((0.5, 0.1), shares());
		Assert.True(Source("BGM_Noite").isPlaying);
		Cam(51.8f);
		Assert.Equal((0.0, 0.36), shares());
		Cam(53f);
		Assert.Equal(0.6f, noite.f_volume, 3);
		// Walking back to 51 leaves the night music at its full 0.6.
		Cam(51f);
		Assert.Equal(0.6f, noite.f_volume, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheCrossfadesStopTheFirstTrackWhenTheSecondEndsFirstAndFillPastTheEndMarker()
	{
		GameHost host = Play.Start();
		Do(host, "run 14", "send InputHudController GenericConfirmButton", "run 1.5", "tap 640 360", "run 4", "send MainMenuHudController OnTouchStartBtn", "run 0.5");
		ChangeMusic selection = Get<ChangeMusic>("ChangeMusic_Sertao");
		(selection.f_timeToEndEnableSound, selection.f_disableFirstSoundPorcentage) = (1f, 0f); // the second fade ends at 1 s, the first (stopped only at its end) at 2 s
		Do(host, "send MainMenuHudController OnTouchCharacterJuras", "run 2.5");
		// 2.5 s after choosing, the first track has stopped and the second is playing.
		Assert.Equal((false, true), (Source("BGM").isPlaying, Source("ACPB_SERTAO").isPlaying));
		Wait(host, () => Stage != null && Stage.GetStageTime() > 0f && Stage.GetStageTime() < Stage.f_stageTime, 60f);
		Teleport(49.5f);
		Cam(51.8f);
		Cam(53.5f); // past the end marker at once
		// Jumping from 51.8 straight past the end marker still fills the night music to 0.6.
		Assert.Equal(0.6f, Get<AudioClipPlusBehaviour>("BGM_Noite").acp_audioClip.f_volume, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheEndingPicksThePairsDialogAndItsChainRunsInOrderThenCompletesOnce()
	{
		GameHost host = Play.ToStage(true);
		// The second player is Izzy, which selects the matching pair ending in the chain.
		Assert.Equal(PlayerController.PLAYER_TYPE.IZZY, Stage.GetCurrentPlayerList()[1].enum_type);
		Teleport(53.6f);
		Play.Run(0.3f);
		ExecutionEventsController chain = Chain("EndingChain");
		Assert.Equal(new[] { "Store_Glass", "Ending_Jurandir_Izzy" }, chain.list_events.Select(e => e.name));
		EventBase pair = chain.list_events[1];
		// The pair's event has not started at step 0, because the glass event runs first.
		Assert.Equal((0, false), (chain.i_currentEventStep, pair.GetEventInAction()));
		Wait(host, () => chain.i_currentEventStep == 1, 2f, false);
		Play.Run(1.5f);
		// While the first line shows, the pair's second child is not running yet.
		Assert.Equal(("JURANDIR: Seu Roberto, a fita ta aqui!", false), (Text("EndingDialogText"), pair.list_eventsChildren[1].GetEventInAction()));
		Do(host, "press Punch", "run 1.5");
		// The second line shows with only one menu load so far; the next Punch loads the menu once
		// more.
		Assert.Equal(("IZZY: E rebobinada, viu?", 1), (Text("EndingDialogText"), Play.Log.Count(l => l.EndsWith("[scene] MainMenu loaded"))));
		Do(host, "press Punch", "run 1");
		Assert.Equal(2, Play.Log.Count(l => l.EndsWith("[scene] MainMenu loaded")));
		Assert.Empty(Engine.Exceptions);
	}
}
