/*
 * Drives the game through a scripted host and checks waves, crates and pickups by reading stage
 * state afterwards. ToWave1 goes from the splash through the menu into the first wave, ToCrate1
 * clears that wave and walks to the first crate, and each test sends further input before
 * asserting on the enemy and target lists, the camera's wave limits, the HUD arrow and the
 * player's stats. The static properties go back to StageController.Instance() on every read, so
 * they follow whatever the loaded scene holds. Each test ends by requiring that the engine
 * recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Level = GlobalInfo.GameDifficulty;

public class WaveItemTests
{
	static StageController S { get { return StageController.Instance(); } }
	static PlayerController P1 { get { return S.GetPlayer1StageInfo().GetCurrentPlayer(); } }
	static CameraController Cam { get { return S.camControl_camera; } }
	static GameObject Arrow { get { return S.hudController_inGameHud.GOArrow; } }

	/// <summary>
	/// Sends each '|'-separated command to the host in order; "run" commands advance game time, so
	/// their position in the string decides when the presses before them take effect.
	/// </summary>
	static void Do(GameHost host, string lines) { foreach (string l in lines.Split('|')) host.Command(l); }

	/// <summary>From the splash to the first wave: the difficulty set in the menu, one or two fighters, the escort's dialog closed with Punch.</summary>
	static GameHost ToWave1(Level level, bool twoPlayers = false)
	{
		GameHost host = Play.Start();
		Do(host, "run 14|send InputHudController GenericConfirmButton|run 1.5|tap 640 360|run 4");
		// Written straight into GlobalInfo while the menu is showing and before Start is sent, so
		// the chosen level is already set when the stage begins.
		GlobalInfo.Instance().SetGameDifficulty(level);
		// In the two-player branch, player 2 joins with Start, nudges the stick right for 0.2 s
		// and confirms with Punch before player 1's character is picked.
		Do(host, twoPlayers ? "send MainMenuHudController OnTouchStartBtn|run 0.5|p2 press Start|p2 stick right|run 0.2|p2 stick none|p2 press Punch|send MainMenuHudController OnTouchCharacterJuras|run 19" : "send MainMenuHudController OnTouchStartBtn|run 0.5|send MainMenuHudController OnTouchCharacterJuras|run 19");
		// Punch closes the escort's dialog; it is pressed at most 20 times, half a second apart,
		// until enemies exist, and the host is returned either way, so a wave that never spawns
		// shows up as failed assertions.
		for (int i = 0; i < 20 && S.GetCurrentEnemyList().Count == 0; i++) Do(host, "press Punch|run 0.5");
		return host;
	}

	/// <summary>The game's own hit path with the fighter's special (50, an enemy's whole life), forced as the special's end forces it.</summary>
	static void Kill(Enemy enemy) { enemy.GetPlayerController().ReceiveHit(P1.info_attacks.attackInfo_special, P1.transform.position, P1, true); }

	/// <summary>
	/// Sorted names make comparisons independent of spawn order while keeping duplicates.
	/// </summary>
	static string[] Kinds(IEnumerable<Enemy> enemies) { return enemies.Select(e => e.name).OrderBy(n => n).ToArray(); }

	/// <summary>The first wave falls to the special (the meter starts full); player 1 then walks half a step to the first crate.</summary>
	static ItemContainer ToCrate1(GameHost host)
	{
		Do(host, "press Special|run 3|stick right|run 0.5|stick none|run 0.5");
		return GameObject.Find("Crate_1").GetComponent<ItemContainer>();
	}

	[Fact]
	public void J19_AWaveLocksTheCameraSpawnsItsEnemiesAndWhenTheyAreDeadUnlocksAndCallsItsListeners()
	{
		GameHost host = ToWave1(Level.Normal);
		Assert.Equal(new[] { "Sapo(Clone)", "Sapo(Clone)", "Sujinho(Clone)", "Tetinha_enemy(Clone)" }, Kinds(S.GetCurrentEnemyList()));
		Do(host, "press Special|run 3");
		Assert.Empty(S.GetCurrentEnemyList());
		Assert.True(Arrow.activeSelf);
		// The meter started full and the special used half of it.
		Assert.Equal(0.5f, S.GetPlayer1StageInfo().GetSpecial());

		Do(host, "stick down|run 1.5|stick right|run 21|stick none");   // round the barrel, on past x 20
		// Both limits at 20 pin the camera, and the step right at the next commands shows it does
		// not move.
		Assert.Equal(20f, Cam.transform.position.x, 3);
		Assert.Equal(20f, Cam.GetWaveLimitLeft());
		Assert.Equal(20f, Cam.GetWaveLimitRight());
		Assert.False(Arrow.activeSelf);
		// The returned list is live: it is emptied later without being fetched again.
		List<Enemy> enemies = S.GetCurrentEnemyList();
		Assert.Equal(new[] { "Allejo(Clone)", "Sapo(Clone)", "Sujinho(Clone)", "Tetinha_enemy(Clone)" }, Kinds(enemies));
		Assert.Equal(3, S.GetCurrentTargetList()[0].GetTargetOfNEnemies());   // Normal's cap; the fourth falls back to the nearest player
		Assert.All(enemies, e => Assert.Same(S.GetCurrentTargetList()[0], e.GetTarget()));
		Do(host, "stick right|run 1|stick none");
		Assert.Equal(20f, Cam.transform.position.x, 3);

		S.HitAllEnemies(P1, P1.info_attacks.attackInfo_special);
		Play.Run(1f);
		Assert.Empty(enemies);
		// A right limit of 0 marks the wave as finished and the camera as free again.
		Assert.Equal(0f, Cam.GetWaveLimitRight());
		Assert.True(Arrow.activeSelf);
		// Clearing the second wave refilled the meter from 0.5 to 1.
		Assert.Equal(1f, S.GetPlayer1StageInfo().GetSpecial());
		Do(host, "stick right|run 2|stick none");
		Assert.True(Cam.transform.position.x > 21f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AWaveWithNothingToSpawnSharesOutItsSceneEnemiesAndEndsWhenTheyAreDead()
	{
		GameHost host = Play.ToStageLoad();
		// With the Normal spawn list emptied, only the enemies already in the scene with the
		// escort remain to be shared out.
		GameObject.Find("Wave1").GetComponent<Wave>().list_spawEnemiesNormal.Clear();   // the escort's enemies only
		for (int i = 0; i < 60 && S.GetCurrentEnemyList().Count == 0; i++) Do(host, "press Punch|run 0.5");
		Play.Run(0.5f);
		List<Enemy> enemies = S.GetCurrentEnemyList();
		Assert.Equal(new[] { "Sapo(Clone)", "Tetinha_enemy(Clone)" }, Kinds(enemies));
		Assert.All(enemies, e => Assert.Same(S.GetCurrentTargetList()[0], e.GetTarget()));
		// ToList copies first, because each kill removes the enemy from the live list being
		// walked.
		foreach (Enemy e in enemies.ToList()) Kill(e);
		Play.Run(1f);
		Assert.Equal((true, 0f), (Arrow.activeSelf, Cam.GetWaveLimitRight()));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J20_ACrateShowsItsDamageBreaksOnTheLastHitAndDropsAnItemThatScoresWhenTaken()
	{
		GameHost host = ToWave1(Level.Normal);
		ItemContainer crate = ToCrate1(host);
		GameObject item = crate.item_dropItem.gameObject;
		Assert.False(item.activeSelf);
		Do(host, "press Punch|run 0.6");
		// Each punch moves the crate one step through cracked, damaged and break.
		Assert.Equal("cracked", crate.sprAnim_animator.CurrentClip.name);
		Do(host, "press Punch|run 0.6");
		Assert.Equal("damaged", crate.sprAnim_animator.CurrentClip.name);
		Do(host, "press Punch|run 0.3");
		// Points are read after the break and before the pickup, so the later check isolates the
		// item's 500.
		int points = S.GetPlayer1StageInfo().GetPoints();
		Assert.Equal("break", crate.sprAnim_animator.CurrentClip.name);
		Assert.False(crate.collider_body.enabled);
		Assert.True(item.activeInHierarchy);
		Assert.Null(item.transform.parent);
		Assert.InRange(crate.spr_shadow.color.a, 0.01f, 0.5f);
		Play.Run(0.3f);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the crate
		// was destroyed.
		Assert.True(crate == null);
		Assert.Equal(3.2f, item.transform.position.x, 3);

		Do(host, "stick right|run 0.6|stick none|run 0.3|press Punch");   // onto the item, and take it
		Assert.Equal(PlayerController.PLAYER_STATES.GET_ITEM, P1.GetPlayerState());
		Play.Run(0.5f);
		Assert.Equal(points + 500, S.GetPlayer1StageInfo().GetPoints());
		Assert.True(item == null);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void APickupLeftLyingBlinksForItsKillTimeAndThenExpires()
	{
		GameHost host = ToWave1(Level.Normal);
		ItemContainer crate = ToCrate1(host);
		ItemCollect item = crate.item_dropItem;
		// After the third punch breaks the crate, 7.5 s pass with the item left lying, before it
		// starts blinking.
		Do(host, "press Punch|run 0.6|press Punch|run 0.6|press Punch|run 7.5");
		Assert.True(item.spr_sprite.gameObject.activeSelf);
		int shown = 0, hidden = 0, blinking = 0;
		// At most 1800 steps, 30 s at 60 steps a second, stopping once the item is destroyed.
		for (int i = 0; i < 60 * 30 && item != null; i++)
		{
			Engine.Step();
			if (item != null && item.spr_sprite.gameObject.activeSelf) shown++; else hidden++;
			// Every frame from the first hidden one onward counts, so blinking divided by 60 gives
			// the blinking time in seconds.
			if (hidden > 0) blinking++;
		}
		Assert.True(shown > 10 && hidden > 10);
		Assert.InRange(blinking / 60f, 2.9f, 3.2f);   // its f_timeToKill, at 0.1 s a blink
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheEnemyCountFollowsTheDifficultyAndTheSceneCap()
	{
		ToWave1(Level.Elite);
		List<Enemy> enemies = S.GetCurrentEnemyList();
		Assert.Equal(new[] { "Allejo(Clone)", "Sapo(Clone)", "Sapo(Clone)", "Sujinho(Clone)", "Tetinha_enemy(Clone)" }, Kinds(enemies));
		// Elite fills the wave with five; after this kill another enemy, a second Tetinha_enemy,
		// takes its place, so five are alive again.
		Kill(enemies.First(e => e.name == "Sujinho(Clone)"));
		Play.Run(0.5f);
		Assert.Equal(new[] { "Allejo(Clone)", "Sapo(Clone)", "Sapo(Clone)", "Tetinha_enemy(Clone)", "Tetinha_enemy(Clone)" }, Kinds(enemies));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EnemiesAreSharedOutAmongThePlayersWithinTheCap()
	{
		ToWave1(Level.Normal, twoPlayers: true);
		Play.Run(0.5f);
		// With two players on Normal, each target is given two enemies.
		Assert.Equal(new[] { 2, 2 }, S.GetCurrentTargetList().Select(t => t.GetTargetOfNEnemies()));
		foreach (Target t in S.GetCurrentTargetList())
			Assert.Equal(2, S.GetCurrentEnemyList().Count(e => e.GetTarget() == t));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AWaveEndsOnlyWhenItsLastEnemyDies()
	{
		GameHost host = ToWave1(Level.Normal);
		List<Enemy> enemies = S.GetCurrentEnemyList();
		Enemy last = enemies.First(e => e.name == "Sujinho(Clone)");
		foreach (Enemy e in enemies.Where(e => e != last).ToList()) Kill(e);
		Play.Run(2f);
		// Only the spared enemy is left; the wave stays locked, so the arrow is off and the camera
		// cannot leave x 0.
		Assert.Equal(new[] { last }, enemies);
		Assert.False(Arrow.activeSelf);
		Do(host, "stick right|run 1.5|stick none");
		Assert.Equal(0f, Cam.transform.position.x);
		Kill(last);
		Play.Run(1f);
		Assert.True(Arrow.activeSelf);
		Do(host, "stick right|run 1.5|stick none");
		Assert.True(Cam.transform.position.x > 0.5f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FoodHealsButNotBeyondFullLife()
	{
		GameHost host = ToWave1(Level.Normal);
		Enemy enemy = S.GetCurrentEnemyList()[0];
		// The enemy's common kick, dealt with the enemy as attacker, is what leaves player 1 at
		// 90.
		P1.ReceiveHit(enemy.GetPlayerController().info_attacks.attackInfo_commonKick, enemy.transform.position, enemy.GetPlayerController());
		Do(host, "run 1|press Special|run 3");
		Assert.Equal(90f, P1.GetCurrentLife());
		// Around the barrel to the second crate, three punches to break it, then onto its food and
		// Punch to take it.
		Do(host, "stick down|run 1.7|stick right|run 4.8|stick none|run 0.3");
		Do(host, "press Punch|run 0.6|press Punch|run 0.6|press Punch|run 1");
		Do(host, "stick right|run 0.6|stick none|run 0.3|press Punch|run 0.5");
		Assert.True(GameObject.Find("Crate_2_Item") == null);
		// The food would heal past 100, but life stops at full.
		Assert.Equal(100f, P1.GetCurrentLife());
		Assert.Empty(Engine.Exceptions);
	}
}
