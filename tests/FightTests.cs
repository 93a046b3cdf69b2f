/*
 * Runs end-to-end fight checks through the game host: Fight starts a fresh session, passes the
 * menus with commands and timed runs, and reaches the first wave with Juras, after which each test
 * places enemies, presses buttons and waits on conditions with Until. The static fields host and
 * only are shared by every helper, so Fight must run before any of them. Alone makes Until kill
 * every other enemy, and Dispose clears that choice after each test. Each test ends by asserting
 * that the engine recorded no exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using D = GlobalInfo.GameDifficulty;
using K = PlayerController.PLAYER_TYPE;
using S = PlayerController.PLAYER_STATES;

/// <summary>J15-J18 on the stage's first wave with one player on Juras: attacks, grabs, the special and the four enemy kinds.</summary>
public class FightTests : IDisposable
{
	/// <summary>
	/// Replaced by each Fight; Press and every command go through it, so they need a Fight first.
	/// </summary>
	static GameHost host;
	/// <summary>
	/// Set by Alone; because it is static, Dispose clears it after each test so the next test's
	/// Until does not keep killing enemies.
	/// </summary>
	static Enemy only;

	public void Dispose() { only = null; }

	/// <summary>
	/// Read anew on every use, so it follows the stage's current list rather than a cached player.
	/// </summary>
	static PlayerController P1 => StageController.Instance().GetCurrentPlayerList()[0];
	static List<Enemy> Foes => StageController.Instance().GetCurrentEnemyList();
	/// <summary>
	/// Takes the first enemy of kind T; First throws if the wave holds none.
	/// </summary>
	static PlayerController Foe<T>() where T : Enemy => Foes.OfType<T>().First().controller_this;
	/// <summary>
	/// Points from Juras to the enemy: a positive x means the enemy stands to Juras's right.
	/// </summary>
	static Vector3 Gap(PlayerController e) => e.transform.position - P1.transform.position;
	static float Life(PlayerController p) => p.GetCurrentLife();
	static string Text(string name) => GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
	static void Press(string button) => host.Command("press " + button);

	/// <summary>To the first wave; frozen, the enemies' inputs are off; chances go on a kind's prefab (rebuilt each run) before the stage loads.</summary>
	static void Fight<T>(D difficulty, bool freeze, K kind, Action<T> chances) where T : Enemy
	{
		host = Play.Start();
		Play.Run(14f);
		// After 14 s, this confirms past the opening screen; the difficulty is set only once the
		// menu is reached.
		host.Command("send InputHudController GenericConfirmButton");
		Play.Run(1.5f);
		GlobalInfo.Instance().SetGameDifficulty(difficulty);
		// The prefab is cast to T, so T must match the kind passed, or the cast throws.
		if (chances != null) chances((T)Scenes.EnemyPrefab(kind));
		// 640, 360 is the middle of the default 1280×720 screen.
		foreach (string c in new[] { "tap 640 360", "run 4", "send MainMenuHudController OnTouchStartBtn", "run 0.5", "send MainMenuHudController OnTouchCharacterJuras", "run 24" }) host.Command(c);
		Until(() => GameObject.Find("DialogBox") != null, 5f);
		Press("Punch");
		Play.Run(0.3f);
		// Freezes only the enemies present at this moment; any that arrive later still act.
		if (freeze) foreach (Enemy e in Foes) e.controller_this.DisableInputs(true);
		Play.Run(0.1f);
	}

	/// <summary>
	/// With chances null the prefab is never fetched, so the kind passed here has no effect.
	/// </summary>
	static void Fight(D difficulty = D.Izzy, bool freeze = true) { Fight<Enemy>(difficulty, freeze, K.SAPO, null); }

	/// <summary>Runs frames until done; with an enemy set alone, every other enemy is killed as it comes.</summary>
	static bool Until(Func<bool> done, float seconds)
	{
		// Counts 60 steps per second: 2 s allows up to 120 steps, and done is checked before each
		// one.
		for (int i = 0; i < seconds * 60; i++)
		{
			if (done()) return true;
			// Runs after done is checked, so done sees each frame before the other enemies are
			// killed.
			if (only != null) foreach (Enemy e in Foes) if (e != only) e.controller_this.KillPlayer();
			Engine.Step();
		}
		// A condition first met on the last step still counts.
		return done();
	}

	static PlayerController Alone<T>() where T : Enemy
	{
		// Takes the first enemy of kind T as the only one kept alive.
		only = Foes.OfType<T>().First();
		return only.controller_this;
	}

	/// <summary>A frozen enemy put dx in front of Juras once both stand and the last hit's combo window is shut.</summary>
	static void Place(PlayerController e, float dx)
	{
		// The comparison relies on the state enum's order: every state up to WALK passes.
		Assert.True(Until(() => e.GetPlayerState() <= S.WALK && P1.GetPlayerState() == S.IDLE, 3f));
		Play.Run(0.6f);
		// Moves the enemy along x only; y and z are copied from Juras, so it stands on his line.
		e.transform.position = P1.transform.position + new Vector3(dx, 0f, 0f);
		Play.Run(0.1f);
	}

	static void Hit(PlayerController e, string button)
	{
		float life = Life(e);
		Press(button);
		// Fails unless the life falls within 1 s (60 steps), so Hit suits only blows that land.
		Assert.True(Until(() => Life(e) < life, 1f));
	}

	/// <summary>The spark just shown stands at the pose's hit point, beside the fighter's chest (not where the last one was).</summary>
	static void SparkAtTheHitPoint()
	{
		Vector3 d = P1.list_hitSprites.First(s => s.gameObject.activeSelf).transform.position - P1.transform.position;
		// Abs lets the check pass whichever way Juras faces; only the height is checked with its
		// sign.
		Assert.InRange(Mathf.Abs(d.x), 0.3f, 0.5f);
		Assert.InRange(d.y, 0.4f, 0.7f);
	}

	[Fact]
	public void J15_KicksLandWithSparksKnockDownAndKillTheEnemyTheHudFollowsAndTheBodyGoes()
	{
		Fight();
		PlayerController sapo = Foe<SapoEnemy>();
		GlobalInfo.Instance().SetSfxVolume(0.6f);
		bool sparks = true;
		// Each kick takes 10 from 50: after kick 1 the life is 40, after kick 3 it is 20 with a
		// stun, and after kick 5 it is 0 and the enemy is dead.
		for (int k = 1; k <= 5; k++)
		{
			Place(sapo, 0.35f);
			Hit(sapo, "Kick");
			sparks &= GameObject.Find("HitSpark") != null;
			// The 0.6 set above shows up in the screenshot with two decimals.
			if (k == 1) Assert.Contains("sound Juras(Clone) \"hit_kick\" volume 0.60", GameHost.Screenshot());
			Assert.Equal(50f - 10f * k, Life(sapo));
			Assert.Equal(k == 5 ? S.DEAD : k == 3 ? S.STUN : S.RECEIVE_DAMAGE, sapo.GetPlayerState());
		}
		Assert.True(sparks);
		Play.Run(0.2f);
		Assert.Equal("0150", Text("P1_Score"));
		Assert.Equal("Sapo", Text("P1_EnemyName"));
		Assert.Equal("Sapo_dead", GameObject.Find("P1_EnemyFace").GetComponent<tk2dSprite>().CurrentSprite.name);
		Play.Run(1.5f);
		// Expects the body to be gone 1.5 s after the HUD check.
		Assert.True(sapo == null);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J16_WalkingIntoAnEnemyGrabsItAPunchHitsItAndForwardWithPunchThrowsIt()
	{
		Fight();
		PlayerController sapo = Foe<SapoEnemy>();
		// At 0.8 the enemy is out of reach, so the grab must come from walking into it.
		Place(sapo, 0.8f);
		host.Command("stick right");
		Assert.True(Until(() => P1.GetAnyGrabState(), 2f));
		host.Command("stick none");
		Assert.Same(P1, sapo.GetPlayerWhoCapturedMe());
		Assert.True(Until(() => P1.GetPlayerState() == S.GRAB, 1f));
		Hit(sapo, "Punch");
		SparkAtTheHitPoint();
		// A punch in the grab takes 6: 50 to 44.
		Assert.Equal(44f, Life(sapo));
		Assert.Equal(S.CAPTURED_HIT, sapo.GetPlayerState());
		Assert.True(Until(() => P1.GetPlayerState() == S.GRAB, 1f));
		float x = sapo.transform.position.x;
		host.Command("stick right");
		Hit(sapo, "Punch");
		SparkAtTheHitPoint();
		host.Command("stick none");
		// The throw takes 15 (44 to 29), stuns the enemy and releases it.
		Assert.Equal(29f, Life(sapo));
		Assert.Equal(S.STUN, sapo.GetPlayerState());
		Assert.Null(sapo.GetPlayerWhoCapturedMe());
		Assert.True(Until(() => !sapo.InAir(), 2f));
		// Forward is to the right, so the throw must have carried the enemy to a larger x.
		Assert.True(sapo.transform.position.x > x);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFighterJoiningBesideAnEnemyTouchesNothingUntilItsFirstPosePlacesItsBoxes()
	{
		Fight();
		PlayerController sapo = Foe<SapoEnemy>();
		Assert.True(Until(() => sapo.GetPlayerState() <= S.WALK, 3f));
		// The enemy is put beside player 2's spawn point, offset by 0.3 and 0.5.
		sapo.transform.position = StageController.Instance().go_defaultSpawnPointPlayer2.transform.position + new Vector3(0.3f, 0.5f, 0f);
		foreach (string c in new[] { "p2 press Start", "run 0.1", "p2 stick right", "run 0.1", "p2 stick none", "p2 press Punch" }) host.Command(c); // Izzy: Juras is player 1's
		Play.Run(1f);
		PlayerController izzy = StageController.Instance().GetCurrentPlayerList().Single(p => p != P1);
		// The full 50 life and the missing capture show that the joining fighter neither hit nor
		// grabbed the enemy.
		Assert.Equal(50f, Life(sapo));
		Assert.Null(sapo.GetPlayerWhoCapturedMe());
		Assert.False(izzy.GetAnyGrabState());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J17_TheSpecialFreezesEveryoneHidesTheHudPlaysOnTheStageHitsEveryEnemyThenAllGoesOn()
	{
		Fight(D.Izzy, false);
		tk2dSpriteAnimator special = GameObject.Find("Special").GetComponent<tk2dSpriteAnimator>();
		PlayerController sapo = Foe<SapoEnemy>();
		tk2dSpriteAnimator anim = sapo.playerAnim_animation.GetAnimator();
		Press("Special");
		Assert.True(StageController.Instance().GetSpecialInAction());
		// One step after the press, the frame and position are recorded; each following frame must
		// keep them until the special reaches frame 3.
		Engine.Step();
		int frame = anim.CurrentFrame;
		Vector3 at = sapo.transform.position;
		Assert.True(Until(() =>
		{
			if (special.IsPlaying("Juras_Special") && special.CurrentFrame == 3) return true;
			Assert.True(anim.Paused && anim.CurrentFrame == frame && sapo.transform.position == at);
			Assert.Null(GameObject.Find("P1_InGame"));
			Assert.Null(GameObject.Find("StageTime"));
			return false;
		}, 2f));
		Assert.Equal("special_hit", anim.CurrentClip.name);
		Assert.Equal(50f, Life(sapo));
		Assert.True(Until(() => !StageController.Instance().GetSpecialInAction(), 2f));
		Assert.Equal("Void", special.CurrentClip.name);
		// Two enemies are dead once the special ends.
		Assert.Equal(2, Foes.Count(e => e.controller_this.GetPlayerState() == S.DEAD));
		Assert.Equal(0f, StageController.Instance().GetPlayer1StageInfo().GetSpecial());
		Play.Run(0.1f);
		Assert.False(anim.Paused);
		Assert.NotNull(GameObject.Find("P1_InGame"));
		Assert.Equal("0200", Text("P1_Score"));
		Press("Punch");
		// Checked right after the press with no frames run, so the punch must start at once.
		Assert.Equal(S.ATTACK, P1.GetPlayerState());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J18_EnemiesLineUpWithTheirTargetAttackItAndBackOffOnceItIsKnockedDown()
	{
		// With the jump attack at 0 the enemy has to close in on the ground, which the height
		// check below needs.
		Fight<SapoEnemy>(D.Izzy, false, K.SAPO, e => e.i_jumpAttackChance = 0);
		PlayerController sapo = Foe<SapoEnemy>();
		Assert.True(Until(() => sapo.GetPlayerState() == S.ATTACK, 6f));
		Assert.InRange(sapo.transform.position.y - P1.GetGroundReference().y, -0.1f, 0.1f);
		Assert.True(Until(() => P1.GetPlayerState() == S.STUN, 6f));
		Assert.True(Life(P1) < 100f);
		float gap = Gap(sapo).magnitude;
		bool back = false;
		// back is ORed across frames because the walk back may last only part of the wait.
		Assert.True(Until(() => { back |= sapo.GetComponent<Enemy>().InWalkBack; return P1.GetPlayerState() == S.IDLE; }, 4f));
		Assert.True(back && Gap(sapo).magnitude > gap + 0.5f);
		Assert.True(Until(() => sapo.GetPlayerState() == S.ATTACK, 6f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_EachAttackTakesItsDamagePunch8Kick10AndTheRunAttack15()
	{
		Fight();
		PlayerController sapo = Foe<SapoEnemy>();
		Place(sapo, 0.35f);
		Hit(sapo, "Punch");
		Assert.Equal(42f, Life(sapo));
		Place(sapo, 0.35f);
		Hit(sapo, "Kick");
		// Punch takes 8 (50 to 42) and kick 10 (42 to 32).
		Assert.Equal(32f, Life(sapo));
		Place(sapo, 1.2f);
		host.Command("stick right");
		// Up to three none-then-right pairs, 0.05 s apart, double-tap right until Juras runs.
		for (int i = 0; i < 3 && P1.GetPlayerState() != S.RUN; i++)
			foreach (string d in new[] { "none", "right" }) { Play.Run(0.05f); host.Command("stick " + d); }
		Assert.True(Until(() => P1.GetPlayerState() == S.RUN, 0.1f));
		Assert.True(Until(() => Gap(sapo).x < 0.6f, 1f));
		Hit(sapo, "Punch");
		host.Command("stick none");
		Assert.Equal("blitz", P1.GetLastAttackInfo().str_attackAnimationName);
		// The run attack ("blitz") takes 15: 32 to 17.
		Assert.Equal(17f, Life(sapo));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_StunAddsUpToAKnockDownTheStunnedTakeNoHitsAndAKnockDownAttackFellsAtOnceAndShakesTheCamera()
	{
		Fight();
		PlayerController sapo = Foe<SapoEnemy>();
		for (int k = 1; k <= 3; k++)
		{
			Place(sapo, 0.35f);
			Hit(sapo, "Kick");
			// Three kicks take 50 down to 20 and stun the enemy on the third.
			Assert.Equal(k < 3 ? S.RECEIVE_DAMAGE : S.STUN, sapo.GetPlayerState());
		}
		Assert.True(Until(() => !sapo.InAir(), 1f));
		sapo.transform.position = P1.transform.position + new Vector3(0.35f, 0f, 0f);
		Press("Punch");
		Play.Run(0.3f);
		// Still 20 after the punch, so the stunned enemy took no damage.
		Assert.Equal(20f, Life(sapo));
		Assert.True(Until(() => sapo.GetPlayerState() == S.RECOVERY, 2f));
		Place(sapo, 0.4f);
		Transform backdrop = GameObject.Find("Backdrop").transform;
		// The backdrop starts at height 0, so any later change in its y shows the shake.
		Assert.Equal(0f, backdrop.position.y);
		Press("Jump");
		Play.Run(0.15f);
		Hit(sapo, "Kick");
		// The jump kick takes 12 (20 to 8) and stuns at once.
		Assert.Equal(8f, Life(sapo));
		Assert.Equal(S.STUN, sapo.GetPlayerState());
		Assert.True(Until(() => backdrop.position.y != 0f, 2f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_AComboGoesOnOnlyAfterAHitWithTheInputsOfAnUnlockedCombo()
	{
		Fight();
		PlayerController sapo = Foe<SapoEnemy>();
		List<AttackInfo> second = P1.info_attacks.combos_combos.list_combos[1].list_attacks;
		Action forwardKick = () => { host.Command("stick right"); Play.Run(0.05f); Press("Kick"); host.Command("stick none"); Play.Run(0.3f); };
		Place(sapo, 0.35f);
		Hit(sapo, "Punch");
		Hit(sapo, "Punch");
		Assert.Equal("punch2", P1.GetLastAttackInfo().str_attackAnimationName);
		Place(sapo, 0.35f);
		Hit(sapo, "Punch");
		forwardKick();
		// Punch, punch2 and punch take 8 each (50 to 26), so the forward kick after the third
		// punch landed nothing.
		Assert.Equal(26f, Life(sapo));
		Assert.Equal("punch", P1.GetLastAttackInfo().str_attackAnimationName);
		P1.ComboLevelUp();
		Place(sapo, 0.35f);
		Hit(sapo, "Punch");
		Press("Kick");
		Play.Run(0.3f);
		// Still 18 after the plain Kick: only the punch's 8 counted (26 to 18).
		Assert.Equal(18f, Life(sapo));
		Place(sapo, 0.35f);
		Hit(sapo, "Punch");
		forwardKick();
		Assert.Same(second[1], P1.GetLastAttackInfo());
		// The forward kick after a punch now runs the unlocked combo's second attack and takes the
		// last 10.
		Assert.Equal(0f, Life(sapo));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_ABlockFromTheFrontTakesNoDamageAndPushesTheBlockerBack()
	{
		Fight<SapoEnemy>(D.Izzy, false, K.SAPO, e => { e.i_jumpAttackChance = 0; e.i_jumpAttackChanceInDodge = 0; e.i_normalAttackChanceInDodge = 0; e.i_blockChanceInDodge = 100; });
		PlayerController sapo = Alone<SapoEnemy>();
		// Waits until the enemy is within 0.6 in front and within 0.1 in height, so the punch can
		// reach it.
		Assert.True(Until(() => Gap(sapo).x < 0.6f && Mathf.Abs(Gap(sapo).y) <= 0.1f, 6f));
		Press("Punch");
		Assert.True(Until(() => sapo.GetPlayerState() == S.BLOCK, 0.2f));
		float x = sapo.transform.position.x;
		Assert.True(Until(() => sapo.GetBadPlayer() == P1, 0.5f));
		Play.Run(0.1f);
		Assert.Equal(50f, Life(sapo));
		// A larger x means the blocker was pushed away from Juras, to the right.
		Assert.True(sapo.transform.position.x > x);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_TetinhaGrabsByItsGrabChanceAndTheHeldPlayerBreaksFreeAtTheSixthAlternatePush()
	{
		Fight<TetinhaEnemy>(D.Normal, false, K.TETINHA, e => { e.i_blitzAttackChance = 0; e.i_grabAttackChance = 100; });
		PlayerController tetinha = Alone<TetinhaEnemy>();
		Assert.True(Until(() => P1.GetAnyCapturedState(), 15f));
		Assert.Same(tetinha, P1.GetPlayerWhoCapturedMe());
		foreach (string d in "right none right left right left right".Split(' ')) { host.Command("stick " + d); Play.Run(0.05f); }
		// After these pushes, 0.05 s apart, the player is still held; one more left push below
		// frees him.
		Assert.True(P1.GetAnyCapturedState());
		host.Command("stick left");
		Play.Run(0.05f);
		host.Command("stick none");
		Assert.False(P1.GetAnyCapturedState());
		Assert.Null(tetinha.GetPlayerCapturedByMe());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_SapoWithAJumpAttackChanceOf100JumpsAtItsTargetAndKnocksItDown()
	{
		Fight<SapoEnemy>(D.Izzy, false, K.SAPO, e => e.i_jumpAttackChance = 100);
		PlayerController sapo = Alone<SapoEnemy>();
		Assert.True(Until(() => sapo.GetPlayerState() == S.ATTACK || sapo.GetPlayerState() == S.JUMP_ATTACK, 8f));
		// Whichever attack comes first must be the jump attack.
		Assert.Equal(S.JUMP_ATTACK, sapo.GetPlayerState());
		Assert.True(Until(() => P1.GetPlayerState() == S.STUN, 2f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_AllejoWithAChangeSideChanceOf100PassesItsTargetAndAttacksFromTheOtherSide()
	{
		Fight<AllejoEnemy>(D.Elite, false, K.ALLEJO, e => { e.i_blitzAttackChance = 0; e.i_changeSideChance = 100; });
		PlayerController allejo = Alone<AllejoEnemy>();
		Assert.True(Until(() => allejo.GetPlayerState() == S.ATTACK, 10f));
		// The first attack comes from Juras's right (x > 0); the next wait needs one from his
		// left.
		Assert.True(Gap(allejo).x > 0f);
		Assert.True(Until(() => allejo.GetPlayerState() == S.ATTACK && Gap(allejo).x < 0f, 20f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Rule_SujinhoWithADodgeChanceOf100DodgesAnAttackAndBacksAway()
	{
		Fight<SujinhoEnemy>(D.Izzy, false, K.SUJINHO, e => e.f_dodgeChances = 100);
		PlayerController sujinho = Alone<SujinhoEnemy>();
		// The enemy is moved only once it has left InVoid.
		Assert.True(Until(() => !only.InVoid, 5f));
		sujinho.transform.position = P1.transform.position + new Vector3(1f, 0f, 0f);
		Play.Run(0.1f);
		Press("Punch");
		Assert.True(Until(() => only.InDodge, 0.5f));
		float x = sujinho.transform.position.x;
		Play.Run(0.25f);
		Assert.Equal(50f, Life(sujinho));
		// Within 0.25 s the dodge carried the enemy more than 0.1 further right, away from Juras.
		Assert.True(sujinho.transform.position.x > x + 0.1f);
		Assert.Empty(Engine.Exceptions);
	}
}
