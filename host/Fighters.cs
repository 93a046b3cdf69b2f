// The fighters' prefabs, kept outside every scene and cloned by the game's own Instantiate: the playable
// characters and the four enemy kinds. Placeholder art: one sprite collection whose blank sprites carry the
// custom colliders and anchors the code reads, and one clip library with the clip names the code plays.
using System;
using System.Collections.Generic;
using UnityEngine;
using Wrap = tk2dSpriteAnimationClip.WrapMode;
using Type = PlayerColliderInfo.COLLIDER_TYPE;

public static partial class Scenes
{
	/// <summary>
	/// Both caches stay null until the first FighterArt or Thumbs call builds them, and every later
	/// call returns the same collection, so all fighters and faces share one set of sprite
	/// definitions.
	/// </summary>
	static tk2dSpriteCollectionData fighterArt, thumbs;
	/// <summary>
	/// FighterClips fills this on its first call, and each fighter's animator then gets this same
	/// library.
	/// </summary>
	static tk2dSpriteAnimation fighterClips;
	/// <summary>
	/// Enemy prefabs keyed by the name EnemyPrefab derives ("Sapo", "Tetinha_enemy", ...). An entry
	/// that reads as null is built again and replaced.
	/// </summary>
	static readonly Dictionary<string, Enemy> enemies = new Dictionary<string, Enemy>();

	/// <summary>
	/// The box is centred at (x, y), w wide and h tall, with a fixed depth of 0.4. With w and h
	/// both 0 it is a bare point, which is how "grabAnchor", "hit_sprite" and "capturedAnchor" are
	/// given.
	/// </summary>
	static tk2dSpriteColliderDefinition Box(string name, float x, float y, float w, float h, float angle = 0f)
	{
		return new tk2dSpriteColliderDefinition { name = name, origin = new Vector3(x, y, 0f), Size = new Vector3(w, h, 0.4f), angle = angle };
	}

	/// <summary>The fighters' sprites: each pose carries the boxes and anchors the code reads from it.</summary>
	static tk2dSpriteCollectionData FighterArt()
	{
		// The collection is built once, so any change to a definition here shows in every fighter
		// at once.
		if (fighterArt != null) return fighterArt;
		// One body, area and foot instance is reused by several poses, so changing one changes it
		// in all of them. The body runs from y 0 to 0.9 (centre 0.45, height 0.9), which matches
		// the centre and upper anchors Fighter sets.
		tk2dSpriteColliderDefinition body = Box("body", 0f, 0.45f, 0.3f, 0.9f), area = Box("capture_area", 0f, 0.45f, 0.3f, 0.6f);
		tk2dSpriteColliderDefinition foot = Box("foot", 0f, 0.02f, 0.3f, 0.05f);
		// Each pose becomes one sprite definition, and its id is its place in this list: stand 0,
		// walk 1, attack 2 and so on up to down 8. "down" carries no boxes at all.
		var poses = new (string name, tk2dSpriteColliderDefinition[] boxes)[]
		{
			("stand", new[] { body, area, foot }),
			("walk", new[] { body, area, foot, Box("capture_hand", 0.15f, 0.5f, 0.1f, 0.2f) }),
			("attack", new[] { body, Box("hit", 0.3f, 0.5f, 0.35f, 0.2f), Box("player_hit", 0.3f, 0.5f, 0.35f, 0.2f), Box("hit_sprite", 0.4f, 0.5f, 0f, 0f) }),
			("grab", new[] { body, Box("grabAnchor", 0.25f, 0.5f, 0f, 0f) }),
			("grab_hit", new[] { body, Box("grabAnchor", 0.25f, 0.5f, 0f, 0f), Box("capture_hit", 0.3f, 0.5f, 0.3f, 0.3f), Box("hit_sprite", 0.4f, 0.5f, 0f, 0f) }),
			("throw", new[] { body, Box("grabAnchor", 0.25f, 0.7f, 0f, 0f, 90f), Box("capture_hit", 0.3f, 0.6f, 0.3f, 0.4f), Box("hit_sprite", 0.4f, 0.6f, 0f, 0f) }),
			("captured", new[] { body, Box("capturedAnchor", 0f, 0.5f, 0f, 0f) }),
			("item", new[] { body, Box("item_hand", 0.15f, 0.1f, 0.2f, 0.2f) }),
			("down", new tk2dSpriteColliderDefinition[0]),
		};
		var defs = new List<tk2dSpriteDefinition>();
		// A definition gets only its name and its boxes, with no geometry.
		foreach (var p in poses) defs.Add(new tk2dSpriteDefinition { name = p.name, customColliders = p.boxes });
		// The assignment inside the return fills the cache for later calls.
		return fighterArt = new tk2dSpriteCollectionData { name = "fighters", spriteDefinitions = defs.ToArray() };
	}

	/// <summary>A clip of the given poses, one frame each; events sit on frames as "index:eventInfo[=eventFloat]".</summary>
	static tk2dSpriteAnimationClip Poses(string name, float fps, Wrap wrap, string poses, params string[] events)
	{
		tk2dSpriteCollectionData art = FighterArt();
		// Pose names are split on single spaces, one frame per name. "stand attack attack stand"
		// gives four frames with sprite ids 0, 2, 2, 0.
		string[] names = poses.Split(' ');
		var frames = new tk2dSpriteAnimationFrame[names.Length];
		for (int i = 0; i < names.Length; i++)
			frames[i] = new tk2dSpriteAnimationFrame { spriteCollection = art, spriteId = art.GetSpriteIdByName(names[i]) };
		foreach (string e in events)
		{
			// Splitting "1:AttackVelocityTrigger=0.5" on ':' and '=' gives ["1",
			// "AttackVelocityTrigger", "0.5"], so frame 1 gets that eventInfo and an eventFloat of
			// 0.5. A frame index past the clip's end throws IndexOutOfRangeException.
			string[] parts = e.Split(':', '=');
			tk2dSpriteAnimationFrame f = frames[int.Parse(parts[0])];
			f.triggerEvent = true;
			f.eventInfo = parts[1];
			// Invariant culture makes "0.5" parse the same under any system locale.
			if (parts.Length > 2) f.eventFloat = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
		}
		// A clip lasts its frame count divided by fps: punch is 4 frames at 12 fps, about 0.33 s.
		return new tk2dSpriteAnimationClip { name = name, fps = fps, wrapMode = wrap, frames = frames };
	}

	/// <summary>Every clip the fighters' states play: the ones the code waits on are Once.</summary>
	static tk2dSpriteAnimation FighterClips()
	{
		if (fighterClips != null) return fighterClips;
		// These names must match the strings Fighter puts into BasicAnimations and its attacks. In
		// punch, the AttackEndTrigger on frame 3 fires 3/12 = 0.25 s in. In blitz, the velocity
		// trigger fires at 0.1 s and the end trigger at 0.3 s. punch2, punch3 and jump_attack
		// carry no events.
		return fighterClips = new tk2dSpriteAnimation
		{
			name = "fighter_clips",
			clips = new[]
			{
				Poses("idle", 4f, Wrap.Loop, "stand stand"),
				Poses("walk", 8f, Wrap.Loop, "walk walk"),
				Poses("walk_back", 8f, Wrap.Loop, "walk walk"),
				Poses("run", 12f, Wrap.Loop, "walk walk"),
				Poses("jump", 8f, Wrap.Once, "stand stand"),
				Poses("jump_air", 8f, Wrap.Once, "stand stand"),
				Poses("punch", 12f, Wrap.Once, "stand attack attack stand", "3:AttackEndTrigger"),
				Poses("kick", 10f, Wrap.Once, "stand attack attack stand", "3:AttackEndTrigger"),
				Poses("punch2", 12f, Wrap.Once, "stand attack attack stand"),
				Poses("punch3", 10f, Wrap.Once, "stand attack attack attack stand"),
				Poses("blitz", 10f, Wrap.Once, "walk attack attack stand", "1:AttackVelocityTrigger=0.5", "3:AttackEndTrigger"),
				Poses("jump_attack", 10f, Wrap.Once, "attack attack"),
				Poses("special_start", 10f, Wrap.Once, "stand stand stand"),
				Poses("special_end", 10f, Wrap.Once, "stand stand"),
				Poses("special_hit", 10f, Wrap.Once, "down down"),
				Poses("block", 4f, Wrap.Loop, "stand stand"),
				Poses("damage", 10f, Wrap.Once, "stand stand"),
				Poses("stun_air", 8f, Wrap.Once, "down down"),
				Poses("stun_ground", 8f, Wrap.Once, "down down"),
				Poses("stun_recovery", 8f, Wrap.Once, "down stand stand"),
				Poses("dead_air", 8f, Wrap.Once, "down down"),
				Poses("dead_ground", 8f, Wrap.Once, "down down"),
				Poses("grab_first", 10f, Wrap.Once, "grab grab"),
				Poses("grab", 4f, Wrap.Loop, "grab grab"),
				Poses("grab_hit", 10f, Wrap.Once, "grab grab_hit grab_hit grab"),
				Poses("throw_forward", 8f, Wrap.Once, "grab throw throw stand"),
				Poses("throw_back", 8f, Wrap.Once, "grab throw throw stand"),
				Poses("grab_release", 8f, Wrap.Once, "stand stand"),
				Poses("captured", 4f, Wrap.Loop, "captured captured"),
				Poses("captured_hit", 10f, Wrap.Once, "captured captured"),
				Poses("captured_throw", 4f, Wrap.Loop, "captured captured"),
				Poses("get_item", 10f, Wrap.Once, "item item stand"),
			}
		};
	}

	/// <summary>
	/// Each call returns a new AttackInfo. Its sound names come from the clip: "punch" gives
	/// voice_punch, swipe_punch and hit_punch. knockDown turns on the forced stun and the camera
	/// shake, raises horizontal knockback from 0.5 to 1.2, and adds a vertical velocity of 2.5
	/// where the default is 0.
	/// </summary>
	static AttackInfo Attack(AttackInfo.ATTACK_TYPE type, string clip, float damage, bool knockDown = false)
	{
		return new AttackInfo
		{
			enum_attackType = type, str_attackAnimationName = clip, f_damage = damage, b_forceStun = knockDown, f_stun = 10f,
			b_shakeCam = knockDown, i_hitPoints = 10, f_timeToDisableCombo = 0.6f,
			list_voice = { Sound("voice_" + clip) }, list_swipes = { Sound("swipe_" + clip) }, list_hit = { Sound("hit_" + clip) },
			f_enemyHorizontalVelocityFromReceivedDamage = knockDown ? 1.2f : 0.5f, f_enemyHorizontalDragFromReceivedDamage = 0.1f,
			f_enemyHorizontalMinDragFromReceivedDamage = 0.02f, f_enemyVerticalVelocityFromReceivedDamage = knockDown ? 2.5f : 0f,
		};
	}

	/// <summary>The thumbs of every fighter, shared by the fighters and the HUD's faces.</summary>
	static tk2dSpriteCollectionData Thumbs()
	{
		if (thumbs != null) return thumbs;
		// For each roster name, the selectable and locked thumbs are added, for example
		// "thumb_juras" and "thumb_juras_locked". These are the same strings Roster gives as
		// icons.
		var names = new List<string> { "CaixaSelecionavel", "CaixaNaoSelecionavel", "Botao", "BotaoApertado" };
		foreach (string n in rosterNames) names.AddRange(new[] { "thumb_" + n.ToLowerInvariant(), "thumb_" + n.ToLowerInvariant() + "_locked" });
		// The six roster names plus the four enemy names each get five state sprites, such as
		// "Sapo_high" or "Juras_damage". That is 4 + 12 + 50 = 66 names, and they match the
		// prefixes Fighter builds for info_thumbs.
		foreach (string n in new List<string>(rosterNames) { "Sapo", "Tetinha_enemy", "Allejo", "Sujinho" })
			foreach (string t in new[] { "_high", "_medium", "_low", "_dead", "_damage" }) names.Add(n + t);
		return thumbs = Collection(names.ToArray());
	}

	/// <summary>A fighter: the controller and its data on the root, the sprite and animator on a child, one box a collider type.</summary>
	static PlayerController Fighter(string name, PlayerController.PLAYER_TYPE? type, Type[] boxes, Func<GameObject, PlayerInput> input)
	{
		GameObject root = new GameObject(name);
		PlayerController pc = root.AddComponent<PlayerController>();
		// With a null type, enum_type keeps whatever value PlayerController starts with.
		if (type.HasValue) pc.enum_type = type.Value;
		pc.str_name = name;
		// The input callback runs once, here, and gets the root. For enemies it is where the Enemy
		// component is made.
		pc.playerIn_input = input(root);
		GameObject spriteObj = Obj(name, root.transform);
		tk2dSprite sprite = spriteObj.AddComponent<tk2dSprite>();
		sprite.Collection = FighterArt();
		// The animator sits on the sprite's child and starts playing on its own, using the shared
		// clip library.
		tk2dSpriteAnimator anim = Add<tk2dSpriteAnimator>(spriteObj, a => { a.Library = FighterClips(); a.playAutomatically = true; });
		// PlayerAnimation ties together the animator, the sprite, a StopAnimations on the same
		// child, the controller, and a shadow sprite under the root.
		pc.playerAnim_animation = Add<PlayerAnimation>(root, a =>
		{
			a.sprAnim_anim = anim;
			a.spr_player = sprite;
			a.stopAnim_anim = spriteObj.AddComponent<StopAnimations>();
			a.controller_player = pc;
			a.spr_shadow = Sprite("Shadow", root.transform, "shadow");
		});
		// There is one child collider per listed type, added to list_colliders in the listed
		// order.
		foreach (Type t in boxes) pc.list_colliders.Add(Collider(root, pc, t));
		// switched off until the game places them by the first pose's boxes: a new fighter touches nothing before
		foreach (PlayerColliderInfo box in pc.list_colliders) box.gameObject.SetActive(false);
		// The ground reference is made after the switch-off loop and is not added to
		// list_colliders, so that loop leaves it as it was created. Its box is 0.2 by 0.05.
		pc.collider_groundReference = Collider(root, pc, Type.GROUND_REFERENCE);
		pc.collider_groundReference.collider_boxCollider.size = new Vector3(0.2f, 0.05f, 1f);
		// Two hit sparks, each with its own three-sprite collection, start inactive and go into
		// list_hitSprites. f_hitSpriteTime is set to 0.1.
		for (int i = 0; i < 2; i++)
		{
			tk2dSprite spark = Sprite("HitSpark", root.transform, "spark");
			spark.Collection = Collection("spark_0", "spark_1", "spark_2");
			spark.gameObject.SetActive(false);
			pc.list_hitSprites.Add(spark);
		}
		pc.f_hitSpriteTime = 0.1f;
		pc.audioS_audioSource = root.AddComponent<AudioSource>();
		pc.info_audio = new AudioInfo
		{
			list_land = { Sound("land") }, list_jump = { Sound("jump") }, list_getFood = { Sound("get_food") },
			list_getPoints = { Sound("get_points") }, list_death = { Sound("death") }, list_receiveHit = { Sound("receive_hit") },
		};
		// The anchors span x from -0.2 to 0.2 and y from 0 to 0.9, which is wider than the 0.3
		// body box but the same height and centre.
		pc.info_playerAnchors = new PlayerAnchors { v3_lowerLeftAnchor = new Vector3(-0.2f, 0f, 0f), v3_upperRightAnchor = new Vector3(0.2f, 0.9f, 0f), v3_centerAnchor = new Vector3(0f, 0.45f, 0f) };
		// Every name here must be a clip in FighterClips. The horizontal and vertical captured
		// states both play "captured_throw".
		pc.info_basicAnimations = new BasicAnimations
		{
			str_idleAnimation = "idle", str_walkAnimation = "walk", str_walkBackwardsAnimation = "walk_back", str_runAnimation = "run",
			str_jumpAnimation = "jump", str_jumpAirborneAnimation = "jump_air", str_blockAnimation = "block", str_getItemAnimation = "get_item",
			str_stunGroundAnimation = "stun_ground", str_stunAirAnimation = "stun_air", str_deadAir = "dead_air", str_deadGround = "dead_ground",
			str_grabFirstAnimation = "grab_first", str_grabAnimation = "grab", str_grabReleaseAnimation = "grab_release",
			str_capturedAnimation = "captured", str_capturedHorizontalAnimation = "captured_throw", str_capturedVerticalAnimation = "captured_throw",
			str_capturedHitAnimation = "captured_hit", str_specialStartAnimation = "special_start", str_specialEndAnimation = "special_end",
			list_stunRecoveryAnimations = { "stun_recovery" }, list_receiveDamageAnimations = { "damage" },
		};
		// Spaces become underscores; "Juras" gives "Juras_high" and so on, and "Tetinha_enemy" is
		// unchanged. Thumbs() holds these same names.
		string thumb = name.Replace(" ", "_");
		pc.info_thumbs = new Thumbs
		{
			collectionData_thumbDatas = Thumbs(), f_highHPBase = 66f, f_mediumHPBase = 33f, str_hpHigh = thumb + "_high",
			str_hpMedium = thumb + "_medium", str_hpLower = thumb + "_low", str_death = thumb + "_dead", list_damage = { thumb + "_damage" },
		};
		// The special uses a clip named after the fighter, for example "Juras_Special".
		pc.info_attacks = new Attacks
		{
			attackInfo_commonPunch = Attack(AttackInfo.ATTACK_TYPE.PUNCH, "punch", 8f),
			attackInfo_commonKick = Attack(AttackInfo.ATTACK_TYPE.KICK, "kick", 10f),
			attackInfo_jumpAttack = Attack(AttackInfo.ATTACK_TYPE.KICK, "jump_attack", 12f, true),
			attackInfo_blitz = Attack(AttackInfo.ATTACK_TYPE.PUNCH, "blitz", 15f, true),
			attackInfo_grabNormal = Attack(AttackInfo.ATTACK_TYPE.PUNCH, "grab_hit", 6f),
			attackInfo_grabForward = Attack(AttackInfo.ATTACK_TYPE.PUNCH, "throw_forward", 15f, true),
			attackInfo_grabBack = Attack(AttackInfo.ATTACK_TYPE.PUNCH, "throw_back", 15f, true),
			attackInfo_special = Attack(AttackInfo.ATTACK_TYPE.SPECIAL, name + "_Special", 50f, true),
			combos_combos = new Combos { list_combos = {
				new ComboList { list_attacks = { Attack(AttackInfo.ATTACK_TYPE.PUNCH, "punch", 8f), Attack(AttackInfo.ATTACK_TYPE.PUNCH, "punch2", 8f),
					Attack(AttackInfo.ATTACK_TYPE.PUNCH, "punch3", 12f, true) } },
				new ComboList { list_attacks = { Attack(AttackInfo.ATTACK_TYPE.PUNCH, "punch", 8f), Attack(AttackInfo.ATTACK_TYPE.KICK, "kick", 10f) } } } },
		};
		// This reaches the kick of the second combo by position, so it depends on the order of the
		// lists above.
		pc.info_attacks.combos_combos.list_combos[1].list_attacks[1].list_directions.Add(AttackInfo.DIRECTION.FORWARD);
		// The special's visual effect names "special_hit", one of the clips in FighterClips.
		pc.info_attacks.attackInfo_special.str_attackVisualEffect = "special_hit";
		// Running speeds are double the walking ones: 2 against 1 horizontally, 1 against 0.6
		// vertically.
		pc.info_movement = new MovementInfo
		{
			f_walkHorizontalVelocity = 1f, f_walkVerticalVelocity = 0.6f, f_runHorizontalVelocity = 2f, f_runVerticalVelocity = 1f,
			f_inAirHorizontalMobility = 1f, f_inAirVerticalMobility = 0.5f, f_inAirRunningHorizontalMobility = 2f, f_inAirRunningVerticalMobility = 1f,
		};
		pc.info_jump = new JumpInfo { f_jumpVelocity = 3f, f_jumpFallVelocity = -9f, f_jumpDrag = 0.1f, f_jumpRealDragMin = 0.1f, b_prepareJump = false };
		pc.info_grab = new GrabInfo { i_totalGrabHits = 3, f_timeToBreakGrab = 2f, i_totalMovesToBreakCapture = 6 };
		pc.info_damage = new DamageInfo
		{
			f_damageFallVelocity = -9f, f_damageDrag = 0.1f, f_damageRealDragMin = 0.1f, f_blockHorizontalFactor = 0.5f, f_blockVerticalFactor = 0.5f,
			f_timeToRecoveryFromDamage = 0.3f, f_timeToRecoveryFromStun = 1f, f_defaultHorizontalStunVelocity = 1f, f_defaultHorizontalStunDrag = 0.05f,
			f_defaultHorizontalStunMinDrag = 0.02f, f_defaultVerticalStunVelocity = 2.5f, f_deadTimeToDestroy = 1.5f, f_horizontalDeadVelocity = 1f,
			f_horizontalDeadDrag = 0.05f, f_horizontalDeadMinDrag = 0.02f, f_verticalDeadVelocity = 2.5f,
		};
		// Players keep 100 life; EnemyPrefab lowers it to 50 for enemies.
		pc.info_life = new LifeInfo { f_totalLife = 100f, f_totalStunSupported = 30f };
		pc.info_special = new SpecialInfo { f_power = 1f };
		return pc;
	}

	/// <summary>
	/// The child is named "Col_" plus the type, such as "Col_BODY". Its BoxCollider is on the same
	/// object, and it points back to pc.
	/// </summary>
	static PlayerColliderInfo Collider(GameObject root, PlayerController pc, Type type)
	{
		GameObject go = Obj("Col_" + type, root.transform);
		return Add<PlayerColliderInfo>(go, c => { c.collider_boxCollider = go.AddComponent<BoxCollider>(); c.enum_colliderType = type; c.controller_player = pc; });
	}

	/// <summary>
	/// Player boxes, unlike enemy boxes, include ALL_HIT, FOOT and ITEM_HAND, but not PLAYER_HIT.
	/// </summary>
	static readonly Type[] playerBoxes = { Type.BODY, Type.ALL_HIT, Type.CAPTURE_AREA, Type.CAPTURE_HAND, Type.CAPTURE_HIT, Type.FOOT, Type.ITEM_HAND };

	/// <summary>A playable character (the roster's names; the four heroes the escort's dialogs know get their type).</summary>
	static PlayerController FighterPrefab(string name)
	{
		// "Juras" maps to JURANDIR by hand. Any other name is upper-cased and parsed as a
		// PLAYER_TYPE, so "Izzy" is tried as "IZZY". When that fails the type stays null.
		PlayerController.PLAYER_TYPE? type = null;
		if (name == "Juras") type = PlayerController.PLAYER_TYPE.JURANDIR;
		else if (Enum.TryParse(name.ToUpperInvariant(), out PlayerController.PLAYER_TYPE t)) type = t;
		// FighterPrefab does not cache anything itself; Roster keeps the results in its fighters
		// array.
		return Engine.MakePrefab(() =>
		{
			PlayerController pc = Fighter(name, type, playerBoxes, root => root.AddComponent<PlayerInput>());
			// Player prefabs also carry a Target that points back to their controller.
			pc.target_playerTarget = Add<Target>(pc.gameObject, t2 => t2.controller_target = pc);
			pc.i_combosUnlocked = 1;
			return pc;
		});
	}

	/// <summary>An enemy of one of the four kinds, with the chances its code chooses its attacks by.</summary>
	public static Enemy EnemyPrefab(PlayerController.PLAYER_TYPE kind)
	{
		// TETINHA becomes "Tetinha_enemy", so it differs from the roster's "Tetinha". Other kinds
		// keep their first letter and lower-case the rest, so SAPO becomes "Sapo". This name is
		// the cache key, the object name and the thumb prefix.
		string name = kind == PlayerController.PLAYER_TYPE.TETINHA ? "Tetinha_enemy" : kind.ToString().Substring(0, 1) + kind.ToString().Substring(1).ToLowerInvariant();
		if (enemies.TryGetValue(name, out Enemy cached) && cached != null) return cached;
		// Only Tetinha's enemy adds CAPTURE_HAND and CAPTURE_HIT.
		Type[] boxes = kind == PlayerController.PLAYER_TYPE.TETINHA
			? new[] { Type.BODY, Type.PLAYER_HIT, Type.CAPTURE_AREA, Type.CAPTURE_HAND, Type.CAPTURE_HIT }
			: new[] { Type.BODY, Type.PLAYER_HIT, Type.CAPTURE_AREA };
		return enemies[name] = Engine.MakePrefab(() =>
		{
			// The input callback below sets this variable while Fighter runs, so it is filled in
			// by the time Fighter returns.
			Enemy enemy = null;
			PlayerController pc = Fighter(name, kind, boxes, root =>
			{
				switch (kind)
				{
					case PlayerController.PLAYER_TYPE.SAPO:
						return enemy = Add<SapoEnemy>(root, e => { e.i_jumpAttackChance = 40; e.i_jumpAttackChanceInDodge = 20; e.i_normalAttackChanceInDodge = 30; e.i_blockChanceInDodge = 30; e.i_dodgeChance = 20; });
					case PlayerController.PLAYER_TYPE.TETINHA:
						return enemy = Add<TetinhaEnemy>(root, e => { e.i_blitzAttackChance = 30; e.i_grabAttackChance = 30; e.i_blitzAttackChanceInDodge = 20; e.i_grabAttackChanceInDodge = 20; e.i_normalAttackChanceInDodge = 30; e.i_dodgeChance = 30; });
					case PlayerController.PLAYER_TYPE.ALLEJO:
						return enemy = Add<AllejoEnemy>(root, e => { e.i_blitzAttackChance = 30; e.i_changeSideChance = 30; e.i_blitzAttackChanceInDodge = 20; e.i_changeSideChanceInDodge = 20; e.i_normalAttackChanceInDodge = 30; e.i_dodgeChance = 30; });
					// Every kind other than the three above, SUJINHO among them, gets a
					// SujinhoEnemy with a single dodge chance of 30.
					default:
						return enemy = Add<SujinhoEnemy>(root, e => e.f_dodgeChances = 30);
				}
			});
			// These lines run after Fighter, so they override its defaults: an enemy is flagged,
			// is worth 100 death points, and has 50 life instead of 100.
			enemy.controller_this = pc;
			pc.b_enemy = true;
			pc.i_deathPoints = 100;
			pc.info_life.f_totalLife = 50f;
			pc.playerAnim_animation.enemy_enemy = enemy;
			return enemy;
		});
	}
}
