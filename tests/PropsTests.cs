/*
 * Checks the first stage's street props (sequenced signs, flickering alphas, the breaking lamp and
 * draw order by height), the fighter-editing panel and the debug mover. Each test first boots
 * through the menus with Play. ToChosen runs the menu path as a list of host commands up to player
 * 1 choosing Juras, and ToStage adds the waits and Punch presses that close the escort's dialog.
 * Props turns each sequenced prop's state into strings so that runs of frames can be compared with
 * Distinct and Equal. InTempFolder runs a test in a fresh current directory, so panel saves such
 * as Juras.txt land there and are deleted after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PropsTests
{
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>From the splash until player 1 has chosen Juras: the stage loads a few seconds later.</summary>
	static GameHost ToChosen()
	{
		GameHost host = Play.Start();
		foreach (string c in new[] { "run 14", "send InputHudController GenericConfirmButton", "run 1.5", "tap 640 360", "run 4", "send MainMenuHudController OnTouchStartBtn", "run 0.5", "send MainMenuHudController OnTouchCharacterJuras" })
			host.Command(c);
		return host;
	}

	/// <summary>On to the first wave: the escort's dialog closed with Punch.</summary>
	static GameHost ToStage()
	{
		GameHost host = ToChosen();
		foreach (string c in new[] { "run 21", "press Punch", "run 1", "press Punch", "run 1" }) host.Command(c);
		return host;
	}

	/// <summary>What each sequenced prop shows: the lit signs, then the flickering alphas.</summary>
	static string[] Props()
	{
		AutoPecas a = Find<AutoPecas>();
		Bar b = Find<Bar>();
		SexyShop s = Find<SexyShop>();
		Outdoor o = Find<Outdoor>();
		Locadora l = Find<Locadora>();
		// Entries 0 to 9 are the activeSelf of these objects, and entries 10 to 12 are the three
		// alphas to two decimals. The tests pick by position: 3 and 4 are the bar's logos, 6 a
		// heart, 10 ChangeAlpha and 11 DefaultChangeAlpha's tint.
		var lit = new[] { a.spr_autoNeon.gameObject, a.spr_carroDir.gameObject, a.spr_bandeiraEsq.gameObject, b.logoFront, b.logoBackside, s.sexyShopNeon, s.redHeart[2], o.spr_outdoorOn.gameObject, l.spr_RBRONeon.gameObject, l.spr_OETNeon.gameObject };
		var alphas = new[] { Find<ChangeAlpha>().sprite.color.a, Find<DefaultChangeAlpha>().sprites[1].material.GetColor("_TintColor").a, Find<RandomAlpha>().sprite.color.a };
		return lit.Select(g => g.activeSelf.ToString()).Concat(alphas.Select(x => x.ToString("0.00"))).ToArray();
	}

	/// <summary>Taps the panel at a point of its GUI (top-left origin, y down); the host's taps count from the bottom.</summary>
	static void Click(GameHost host, float x, float y) { host.Command("tap " + x + " " + (720 - y)); }

	/// <summary>
	/// Two taps, at (65, 15) and then (menuX, 37). The J32 tests use 187 before editing life and
	/// 309 before editing the damage recovery time.
	/// </summary>
	static void Panel(GameHost host, float menuX) { Click(host, 65, 15); Click(host, menuX, 37); }

	static string InTempFolder(Action<string> run)
	{
		// The old directory is restored and the folder deleted in the finally block, even when the
		// test fails, so later tests keep their working directory.
		string was = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory().FullName;
		Directory.SetCurrentDirectory(dir);
		try { run(dir); return dir; }
		finally { Directory.SetCurrentDirectory(was); Directory.Delete(dir, true); }
	}

	[Fact]
	public void J30_ThePropsRunTheirSequencesTheLampBreaksOnceAndHeightsSetTheDrawOrder()
	{
		ToChosen();
		// The 12.2 s after the choice bring the stage and its props into the scene before sampling
		// begins.
		Play.Run(12.2f);
		GenericBuild build = Find<GenericBuild>();
		var seen = new List<string[]>();
		int lampSounds = 0, doorLit = 0, doorLitAfterBreak = 0;
		bool broken = false, lamp = false;
		// Each step records the props. lampSounds counts starts of the lamp sound, broken latches
		// once the sparks have played, and doorLitAfterBreak counts lit-door steps after that.
		for (int i = 0; i < 60 * 50; i++)
		{
			Engine.Step();
			seen.Add(Props());
			if (build.lamp.isPlaying && !lamp) lampSounds++;
			lamp = build.lamp.isPlaying;
			broken |= build.sparks.isPlaying;
			if (build.door.activeSelf) { doorLit++; if (broken) doorLitAfterBreak++; }
		}
		// Every prop value must change at least once over the sampled steps.
		for (int k = 0; k < seen[0].Length; k++)
			Assert.True(seen.Select(p => p[k]).Distinct().Count() > 1, "prop value " + k + " never changed");
		// The bar's front and back logos are never both on or both off in any step.
		Assert.All(seen, p => Assert.NotEqual(p[3], p[4]));
		Assert.Contains(seen, p => p[6] == "True");
		// ChangeAlpha's alpha takes exactly the two values 0.20 and 0.80, and DefaultChangeAlpha's
		// tint reaches 0.10 at some step.
		Assert.Equal(new[] { "0.20", "0.80" }, seen.Select(p => p[10]).Distinct().OrderBy(x => x));
		Assert.Contains(seen, p => p[11] == "0.10");
		Assert.True(Find<Locadora>().spr_gamesNeon.color.a < 1f);

		Assert.Equal(1, lampSounds);
		Assert.True(doorLit > 0);
		Assert.Equal(0, doorLitAfterBreak);
		Assert.False(build.sparks.enableEmission);

		// the barrel's foot is at -1.6 and the steam at -2.2: 165 and 225 steps of 0.01 below 0.05, two a step, lower in front
		Assert.Equal(330, GameObject.Find("Barrel_Sprite").GetComponent<tk2dSprite>().SortingOrder);
		Assert.Equal(450, GameObject.Find("Manhole_Steam").renderer.sortingOrder);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J30_TheLampBreaksItsTimeAfterTheStageLoadsHoweverLongTheGameRanBefore()
	{
		// Four minutes on the menu before the choice check that the break time is counted from the
		// stage load, not from the start of the game.
		Play.ToStageLoad(menuSeconds: 240f);
		GenericBuild build = Find<GenericBuild>();
		int frame = 0;
		// Steps until the sparks start, giving up after 60 * 30 steps. Dividing by 60 turns the
		// step count into the seconds checked below.
		while (frame < 60 * 30 && !build.sparks.isPlaying) { Engine.Step(); frame++; }
		Assert.InRange(frame / 60f, 8.8f, 17.8f);   // its timeToBreak, 8.88 s, times 1 to 2
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J30_APausedGameFreezesTheSignsAndFlickersUntilItResumes()
	{
		GameHost host = ToStage();
		host.Command("key Escape");
		Assert.True(StageController.Instance().GamePaused());
		// all but the hearts: their clearing step comes after a wait without looking at the pause
		Func<string[]> props = () => Props().Where((_, k) => k != 6).ToArray();
		string[] paused = props();
		// Four seconds of steps, each compared with the snapshot taken right after the pause.
		for (int i = 0; i < 60 * 4; i++)
		{
			Engine.Step();
			Assert.Equal(paused, props());
		}
		host.Command("key Escape");
		Play.Run(1f);
		Assert.False(StageController.Instance().GamePaused());
		// After resuming, the bar's front logo flips within a second, so its sequence runs again.
		bool front = Find<Bar>().logoFront.activeSelf;
		Play.Run(1f);
		Assert.NotEqual(front, Find<Bar>().logoFront.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public async Task J30_TheVideoStoresGamesNeonLeftAtNoIntensityRangeLetsTheFramesGoOn()
	{
		ToStage();
		Locadora l = Find<Locadora>();
		// Setting both ends to 0 leaves the neon no intensity range at all.
		l.f_minIntensity = l.f_maxIntensity = 0f;
		// on a thread of its own, so a frame that never ends fails the test instead of hanging it
		Task frames = Task.Run(() => Play.Run(2f));
		bool ended = await Task.WhenAny(frames, Task.Delay(TimeSpan.FromSeconds(10))) == frames;
		// If the frames have not ended, the stage is paused and up to 5 more seconds are waited
		// for before the assert reports the failure.
		if (!ended) { StageController.Instance().PauseGame(); await Task.WhenAny(frames, Task.Delay(TimeSpan.FromSeconds(5))); }
		Assert.True(ended);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J32_ThePanelEditsTheFighterInPlayAndSavesItsValuesAsNameTxt()
	{
		InTempFolder(dir =>
		{
			GameHost host = ToStage();
			// Single fails unless exactly one fighter is in play, here player 1's Juras.
			PlayerController juras = StageController.Instance().GetCurrentPlayerList().Single();
			// GUI.Drawn lists the drawn controls with their rectangles and texts. Before the panel
			// opens, it holds the fighter's name button and a "None" label.
			Assert.Contains("button (5, 5, 120, 20) \"Juras\"", GUI.Drawn);
			Assert.Contains("label (249, 5, 600, 20) \"None\"", GUI.Drawn);
			// With the life values shown, two taps at (71, 103) take the total life to 110, and
			// its label prints the new value.
			Panel(host, 187);
			Click(host, 71, 103);
			Click(host, 71, 103);
			Play.Run(0.1f);
			Assert.Equal(110f, juras.info_life.f_totalLife);
			Assert.Contains("label (29, 93, 30, 20) \"110\"", GUI.Drawn);
			// Nothing is written until the tap at (65, 59). That tap writes Juras.txt as JSON in
			// the current folder, with the life values under "life".
			Assert.False(File.Exists("Juras.txt"));
			Click(host, 65, 59);
			var life = (System.Collections.Hashtable)((System.Collections.Hashtable)MiniParseJSON.JsonDecode(File.ReadAllText(Path.Combine(dir, "Juras.txt"))))["life"];
			Assert.Equal("110", life["f_totalLife"].ToString());
			Assert.Equal("30", life["f_totalStunSupported"].ToString());
			// A second run to the stage reads the file, so Juras starts with 110 life.
			ToStage();
			Assert.Equal(110f, StageController.Instance().GetCurrentPlayerList().Single().GetCurrentLife()); // starts with the file's full life
			Assert.Empty(Engine.Exceptions);
		});
	}

	[Fact]
	public void J32_AValueSavedByThePanelIsReadBackTheSameWhenTheFighterNextStarts()
	{
		InTempFolder(dir =>
		{
			GameHost host = ToStage();
			Panel(host, 309);
			Click(host, 71, 103);
			Play.Run(0.1f);
			float recovery = StageController.Instance().GetCurrentPlayerList().Single().info_damage.f_timeToRecoveryFromDamage;
			// One tap at (71, 103) raises the damage recovery time by 0.1, to 0.3 + 0.1.
			Assert.Equal(0.3f + 0.1f, recovery);
			Click(host, 65, 59);
			string saved = File.ReadAllText("Juras.txt");

			host = ToStage();
			PlayerController juras = StageController.Instance().GetCurrentPlayerList().Single();
			// The next start reads back exactly the saved float, the label prints the same text,
			// and saving again writes a file identical to the first one.
			Assert.Equal(recovery, juras.info_damage.f_timeToRecoveryFromDamage);
			Panel(host, 309);
			Assert.Contains("label (29, 93, 30, 20) \"" + recovery + "\"", GUI.Drawn);
			Click(host, 65, 59);
			Assert.Equal(saved, File.ReadAllText("Juras.txt"));
			Assert.Empty(Engine.Exceptions);
		});
	}

	[Fact]
	public void J33_Keypad1StartsAndStopsTheDebugMover()
	{
		GameHost host = ToStage();
		Transform mover = GameObject.Find("DebugMover").transform;
		Play.Run(1f);
		// Before Keypad1, the mover stays at -3. Two seconds after Keypad1, it is near -1, and a
		// second Keypad1 holds it where it stopped.
		Assert.Equal(-3f, mover.position.x);
		host.Command("key Keypad1");
		Play.Run(2f);
		Assert.Equal(-1f, mover.position.x, 1);
		host.Command("key Keypad1");
		float stopped = mover.position.x;
		Play.Run(1f);
		Assert.Equal(stopped, mover.position.x);
		Assert.Empty(Engine.Exceptions);
	}
}
