// The stage scene, Fortaleza_Hud, loaded additively from the menu: the stage controller, the camera with its
// HUD, parallax and special animation, the walkable ground and walls, and the escort intro's event chain.
// Layout: the camera starts at (0, 0) and sees x ±6.4, y ±3.6; the ground runs from x -8 to 60, y -3 to -1.2.
using System;
using System.Collections.Generic;
using UnityEngine;
using Wrap = tk2dSpriteAnimationClip.WrapMode;

public static partial class Scenes
{
	static void Stage()
	{
		StageController stage = Add<StageController>(Obj("Stage"));
		tk2dCamera cam = MainCamera();
		Transform view = cam.transform;
		// The camera's limits keep the view on the ground. With the view reaching 6.4 either side
		// of the camera, a camera at 0 shows x -6.4 to 6.4, and a camera at 53.6 shows up to x 60,
		// which is the ground's right end.
		CameraController camera = Add<CameraController>(cam.gameObject, c =>
		{
			c.cam_mainCamera = cam;
			c.stageController_controller = stage;
			c.f_limitLeft = 0f;
			c.f_limitRight = 53.6f;
			c.f_displacementMove = 0.5f;
		});
		// The backdrop is centred at x 26, the middle of the ground's x -8 to 60. It is also
		// handed to the camera as a shake element, so it moves by 0.1 when the camera shakes.
		GameObject backdrop = Sprite("Backdrop", null, "fortaleza", 1f, 26f, 0f).gameObject;
		camera.list_shakeElements.Add(new ShakeItem { go_shakeObject = backdrop, f_shakeDisplacement = 0.1f, f_shakeVelocity = 0.5f });
		// The parallax is a child of the camera view, so the sky it moves sits at y 2 relative to
		// the camera rather than to the street.
		camera.list_parallaxList.Add(Add<SimpleParallax>(Obj("Parallax", view), p =>
			p.objects = new[] { new ParallaxObject { element = Sprite("Sky", p.transform, "sky", 1f, 0f, 2f).gameObject, speedRatio = 0.5f } }));

		// The stage's references to the camera, its corners, the HUD and the special animation are
		// all set here, before Waves and Street read stage.hudController_inGameHud and
		// stage.escortEvent_event.
		stage.camControl_camera = camera;
		// The two corner references are children of the camera at ±6.4 and ±3.6, so they trace the
		// visible rectangle wherever the camera moves.
		stage.go_lowerLeftCameraReference = Obj("LowerLeftCameraReference", view, -6.4f, -3.6f, 10f);
		stage.go_upperRightCameraReference = Obj("UpperRightCameraReference", view, 6.4f, 3.6f, 10f);
		stage.go_center = Obj("Center", view, 0f, 0f, 10f);
		// The start spawn points are fixed in the world at x -1. The default spawn points are
		// camera children 4 left of its centre, so they follow the view: with the camera at x 20,
		// DefaultSpawnP1 sits at world x 16. Both lanes (y -1.6 and -2.5) lie inside the ground's
		// y -3 to -1.2.
		stage.go_startSpawnPointPlayer1 = Obj("StartSpawnP1", null, -1f, -1.6f);
		stage.go_startSpawnPointPlayer2 = Obj("StartSpawnP2", null, -1f, -2.5f);
		stage.go_defaultSpawnPointPlayer1 = Obj("DefaultSpawnP1", view, -4f, -1.6f, 10f);
		stage.go_defaultSpawnPointPlayer2 = Obj("DefaultSpawnP2", view, -4f, -2.5f, 10f);
		stage.f_specialSoundTransictionTime = 0.5f;
		stage.f_brokenDoorDelay = 1f;
		stage.f_initialDelay = 2f;
		stage.f_decrementTimePercentage = 0.5f;
		stage.sprAnim_special = SpecialAnimation(view);
		stage.hudController_inGameHud = Hud(view);

		// Centre (26, -2.1) with size 68 by 1.8 gives the ground x -8 to 60 and y -3 to -1.2.
		Area("Ground", MovimentationColliderInfo.COLLIDER_TYPE.GROUND, 26f, -2.1f, 68f, 1.8f);
		// The box spans x 8.5 to 9.5 and y -2.0 to -1.1, around the barrel prop at (9, -1.6).
		// Player 1's lane at y -1.6 falls inside it, and player 2's lane at y -2.5 falls below it.
		Area("Wall_Barrel", MovimentationColliderInfo.COLLIDER_TYPE.WALL, 9f, -1.55f, 1f, 0.9f); // up past the ground's top edge: the top lane is blocked too
		// This call must come before Waves, which reads stage.escortEvent_event to give it its
		// first wave and its enemy arrays.
		stage.escortEvent_event = Escort(cam);
		Waves(stage, cam);
		Items(stage);
		Street(stage, cam);
		Props(stage, cam);
	}

	/// <summary>
	/// Two waves: the first, started by the escort's end with the escort's enemies already on the street, locks the
	/// camera where it starts; the second locks it at x 20 once the camera passes there. Each spawns by difficulty.
	/// </summary>
	static void Waves(StageController stage, tk2dCamera cam)
	{
		InGameHudController hud = stage.hudController_inGameHud;
		// The same four prefab references are shared by every list below. A list may hold one
		// enemy more than once, as the second wave's hard list does.
		Enemy sujinho = EnemyPrefab(PlayerController.PLAYER_TYPE.SUJINHO), sapo = EnemyPrefab(PlayerController.PLAYER_TYPE.SAPO);
		Enemy tetinha = EnemyPrefab(PlayerController.PLAYER_TYPE.TETINHA), allejo = EnemyPrefab(PlayerController.PLAYER_TYPE.ALLEJO);
		// Each wave is a world object at (x, 0) that serves as its own lock reference, with a
		// right limit of 6.4, half the view's width. Its two spawn points are children at +7.5 and
		// -7, just past each view edge. For Wave2 at x 20 they land at world x 27.5 and 13. A wave
		// hides the GO arrow when it starts; when it ends it shows the arrow again and adds power.
		Func<string, float, Wave> wave = (name, x) => Add<Wave>(Obj(name, null, x, 0f), w =>
		{
			w.check_frustum = NoFrustum();
			w.go_objectReferenceToLockWave = w.gameObject;
			w.f_waveLimitRight = 6.4f;
			w.list_spawPoint.Add(Obj(name + "_SpawnRight", w.transform, 7.5f, -2f));
			w.list_spawPoint.Add(Obj(name + "_SpawnLeft", w.transform, -7f, -2.4f));
			w.list_startListeners.Add(Listener(hud, "HideGOArrow"));
			w.list_endListeners.Add(Listener(hud, "CallGOArrow"));
			w.list_endListeners.Add(Listener(stage, "WaveEndAddPower"));
		});
		EscortEvent escort = stage.escortEvent_event;
		escort.wave_firstWave = wave("Wave1", 0f);
		// With both range checks off, the camera's position does not start this wave. It is held
		// by the escort as wave_firstWave.
		escort.wave_firstWave.check_range = new RangeCheck { b_activeInRangeCheck = false, b_activeOutOfRangeCheck = false };
		escort.wave_firstWave.list_spawEnemiesEasy.Add(sujinho);
		escort.wave_firstWave.list_spawEnemiesNormal.AddRange(new[] { sujinho, sapo });
		escort.wave_firstWave.list_spawEnemiesHard.AddRange(new[] { sujinho, sapo, tetinha });
		// These are the escort's own enemies, one array per difficulty, set beside the wave's
		// lists. The three initial spawn points at x 5 to 6 lie inside a view centred at 0. Three
		// points match the longest array here, the hard one.
		escort.array_easyEnemies = new[] { sapo };
		escort.array_normalEnemies = new[] { sapo, tetinha };
		escort.array_hardEnemies = new[] { sapo, tetinha, allejo };
		escort.array_initialSpawnPoints = new[] { Obj("EscortEnemy1", null, 5f, -1.8f), Obj("EscortEnemy2", null, 5.5f, -2.4f), Obj("EscortEnemy3", null, 6f, -2.8f) };

		Wave second = wave("Wave2", 20f);
		// This is the same camera range the truck's waves in Street use: -8 to 40, with the
		// out-of-range check off.
		second.check_range = new RangeCheck { go_elementToEnterInRange = cam.gameObject, f_minRange = -8f, f_maxRange = 40f, b_activeOutOfRangeCheck = false };
		second.list_spawEnemiesEasy.AddRange(new[] { sujinho, sapo });
		second.list_spawEnemiesNormal.AddRange(new[] { sujinho, sapo, allejo, tetinha });
		// Sapo and allejo each appear twice, so the hard difficulty spawns six enemies from four
		// prefabs.
		second.list_spawEnemiesHard.AddRange(new[] { sujinho, sapo, allejo, tetinha, sapo, allejo });
	}

	/// <summary>A walkable (GROUND) or blocked (WALL) area: a trigger box the fighters' ground references enter.</summary>
	static MovimentationColliderInfo Area(string name, MovimentationColliderInfo.COLLIDER_TYPE type, float x, float y, float w, float h)
	{
		// Area places the box's centre at (x, y) and uses w and h as full sizes. Ground at x 26
		// and w 68 therefore reaches from -8 to 60. The box is 2 deep in z.
		GameObject go = Obj(name, null, x, y);
		return Add<MovimentationColliderInfo>(go, m =>
		{
			m.enum_type = type;
			m.collider_boxCollider = Add<BoxCollider>(go, b => b.size = new Vector3(w, h, 2f));
		});
	}

	/// <summary>The full-screen special: an empty "Void" clip and each fighter's special, whose SpecialEffect frame reaches the enemies.</summary>
	static tk2dSpriteAnimator SpecialAnimation(Transform view)
	{
		// The one-frame "Void" clip goes first, ahead of every roster special.
		var clips = new List<tk2dSpriteAnimationClip> { Clip("Void", "void", 1, 1f, Wrap.Once) };
		foreach (string name in rosterNames)
		{
			tk2dSpriteAnimationClip clip = Clip(name + "_Special", name.ToLowerInvariant() + "_special", 6, 6f, Wrap.Once);
			// frames[3] is the fourth frame, so each special clip needs at least four frames. The
			// clip is built with six.
			clip.frames[3].triggerEvent = true;
			clip.frames[3].eventInfo = "SpecialEffect";
			clips.Add(clip);
		}
		tk2dSpriteAnimator anim = Animated("Special", view, 0f, 0f, clips.ToArray());
		// The animation is a child of the camera, at local z 5, the same depth as the HUD.
		anim.transform.localPosition = new Vector3(0f, 0f, 5f);
		return anim;
	}

	/// <summary>The HUD, a child of the camera: time, GO arrow, pause and game-over windows, and a panel a player.</summary>
	static InGameHudController Hud(Transform view)
	{
		// The HUD is a camera child at local z 5, so every panel below moves with the view.
		InGameHudController hud = Add<InGameHudController>(Obj("InGameHud", view, 0f, 0f, 5f));
		Transform t = hud.transform;
		hud.hpBarsColors = new[] { Color.red, Color.yellow, Color.green };
		hud.stageTimeColor_Normal = Color.white;
		hud.stageTimeColor_Alert = Color.red;
		hud.currentStageTime = Text("StageTime", t, "99", 1f, 0f, 3.2f);
		// The blink goes on the stage-time text's own object, with a MeshRenderer added there as
		// its only target.
		hud.stageTimeBlink = Add<BlinkObject>(hud.currentStageTime.gameObject, b =>
		{
			b.objectsToBlink = new Renderer[] { b.gameObject.AddComponent<MeshRenderer>() };
			b.blinkSpeed = 0.25f;
		});
		hud.GOArrow = Sprite("GOArrow", t, "go_arrow", 1f, 5.5f, 1f).gameObject;
		hud.go_pauseIcon = Sprite("PauseIcon", t, "pause_icon", 1f, 6f, 3.2f).gameObject;
		hud.pauseWindow = Obj("PauseWindow", t);
		hud.pauseWindowBTNResume = Sprite("Btn_Resume", hud.pauseWindow.transform, "btn_resume", 1f, 0f, 0.5f).gameObject;
		hud.pauseWindowBTNQuit = Sprite("Btn_Quit", hud.pauseWindow.transform, "btn_quit", 1f, 0f, -0.5f).gameObject;
		// The outline starts at the same spot as the Resume button, (0, 0.5).
		hud.pauseWindowBTNOutline = Sprite("Btn_Outline", hud.pauseWindow.transform, "outline", 1f, 0f, 0.5f).gameObject;
		// The buttons are made under the pause window first, so hiding the window hides them too.
		// The game-over window below is handled the same way.
		hud.pauseWindow.SetActive(false);
		hud.gameOverWindow = Obj("GameOverWindow", t);
		hud.gameOverBGSprite = Sprite("GameOverBG", hud.gameOverWindow.transform, "black", 0f);
		hud.gameOverSpotLightMask = Add<tk2dUIMask>(Obj("GameOverSpotLight", hud.gameOverWindow.transform, 0f, 2f));
		hud.gameOverLabelParent = Text("GameOverLabel", hud.gameOverWindow.transform, "GAME OVER", 1f, 0f, 2.5f).gameObject;
		hud.gameOverWindow.SetActive(false);
		// The car smoke and the car door have no parent, so they stay in the world near the
		// camera's start (x 0 and 1) and do not follow the HUD. The door starts hidden.
		hud.carSmokeParticles = Add<ParticleSystem>(Obj("CarSmoke", null, 0f, -1f));
		hud.mainMenuCarDoor = Sprite("CarDoor", null, "car_door", 1f, 1f, -2.4f).gameObject;
		hud.mainMenuCarDoor.SetActive(false);
		// There are two panels, 6 apart on x (-4.5 and 1.5), both placed at y 2.6 by PlayerHud.
		hud.playerHUDList.Add(PlayerHud(t, 1, -4.5f));
		hud.playerHUDList.Add(PlayerHud(t, 2, 1.5f));
		return hud;
	}

	static PlayerHUDInfo PlayerHud(Transform hud, int player, float x)
	{
		var p = new PlayerHUDInfo { maxPlayerHP = 100f };
		p.playerMenusParent = Obj("P" + player + "_Menus", hud, x, 2.6f);
		Transform menus = p.playerMenusParent.transform;
		p.inGameWindow = Obj("P" + player + "_InGame", menus);
		Transform w = p.inGameWindow.transform;
		// The face, thumbs and arrows start with an empty sprite name and get the Thumbs()
		// collection.
		p.face = Sprite("P" + player + "_Face", w, "", 1f, 0f, 0f);
		p.face.Collection = Thumbs();
		p.name = Text("P" + player + "_Name", w, "", 1f, 0.8f, 0.3f);
		p.hpBar = Sprite<tk2dSlicedSprite>("P" + player + "_HP", w, "hp_bar", 1f, 0.8f, 0f);
		p.specialBar = Sprite<tk2dSlicedSprite>("P" + player + "_Special", w, "special_bar", 1f, 0.8f, -0.2f);
		p.lifeCounter = Text("P" + player + "_Lives", w, "", 1f, 2.5f, 0.3f);
		p.score = Text("P" + player + "_Score", w, "", 1f, 2.5f, 0f);
		p.enemyInfo = Obj("P" + player + "_Enemy", w, 0f, -0.6f);
		Transform e = p.enemyInfo.transform;
		p.currentEnemyName = Text("P" + player + "_EnemyName", e, "", 1f, 0.8f, 0f);
		p.currentEnemyFace = Sprite("P" + player + "_EnemyFace", e, "", 1f, 0f, 0f);
		p.currentEnemyFace.Collection = Thumbs();
		// Both enemy HP bars sit at the same spot, (0.8, -0.2), under the enemy info.
		p.currentEnemyHpBars = new[] { Sprite<tk2dSlicedSprite>("P" + player + "_EnemyHP0", e, "hp_bar", 1f, 0.8f, -0.2f), Sprite<tk2dSlicedSprite>("P" + player + "_EnemyHP1", e, "hp_bar", 1f, 0.8f, -0.2f) };
		p.characterSelectionWindow = Obj("P" + player + "_Select", menus);
		Transform s = p.characterSelectionWindow.transform;
		p.characterSelectionThumb = Sprite("P" + player + "_SelectThumb", s, "", 1f, 0f, 0f);
		p.characterSelectionThumb.Collection = Thumbs();
		p.characterSelectionBoxThumb = Sprite("P" + player + "_SelectBox", s, "", 1f, 0f, 0f);
		p.characterSelectionBoxThumb.Collection = Thumbs();
		p.characterSelectionArrowSpriteLeft = Sprite("P" + player + "_ArrowLeft", s, "", 1f, -0.6f, 0f);
		p.characterSelectionArrowSpriteRight = Sprite("P" + player + "_ArrowRight", s, "", 1f, 0.6f, 0f);
		// The chained assignment gives both arrows one collection.
		p.characterSelectionArrowSpriteLeft.Collection = p.characterSelectionArrowSpriteRight.Collection = Thumbs();
		p.continueWindow = Obj("P" + player + "_Continue", menus);
		p.continueTimeText = Text("P" + player + "_ContinueTime", p.continueWindow.transform, "", 1f, 0f, 0f);
		p.continuesLeftText = Text("P" + player + "_ContinuesLeft", p.continueWindow.transform, "", 1f, 0f, -0.3f);
		p.pressStartWindow = Text("P" + player + "_PressStart", menus, "PRESS START", 1f, 0f, 0f).gameObject;
		p.gameOverWindow = Text("P" + player + "_GameOver", menus, "GAME OVER", 1f, 0f, 0f).gameObject;
		// All six windows start hidden. Only playerMenusParent stays active.
		foreach (GameObject window in new[] { p.inGameWindow, p.enemyInfo, p.characterSelectionWindow, p.continueWindow, p.pressStartWindow, p.gameOverWindow })
			window.SetActive(false);
		return p;
	}

	// ---- the escort intro ----

	static GameObjectListener Listener(Component target, string message) { return new GameObjectListener { go_target = target.gameObject, str_message = message }; }

	/// <summary>
	/// NoFrustum turns off both view checks. Waves, the escort and its chain use it so that
	/// visibility does not drive them.
	/// </summary>
	static FrustumCheck NoFrustum() { return new FrustumCheck { b_activeInFrustumCheck = false, b_activeOutFrustumCheck = false }; }

	/// <summary>
	/// The escort: the fighters walked in, a zoom, then the heroes' dialog; its end hands over to the first wave.
	/// </summary>
	static EscortEvent Escort(tk2dCamera cam)
	{
		// The escort waits 0.5 before starting.
		EscortEvent escort = Add<EscortEvent>(Obj("Escort"), e => { e.check_frustum = NoFrustum(); e.f_delayToStart = 0.5f; });
		ExecutionEventsController chain = Add<ExecutionEventsController>(Obj("EscortChain"), c => c.check_frustum = NoFrustum());
		escort.executionEvents_events = chain;
		// The targets are 3 right of each start spawn (x -1 to 2), on the same lanes. Only player
		// 1's move has goToNext set.
		escort.movePlayer_player1 = MovePlayer("MoveP1", 2f, -1.6f, true);
		escort.movePlayer_player2 = MovePlayer("MoveP2", 2f, -2.5f, false);
		escort.zoomEvent_zoom = Add<ZoomEvent>(Obj("Zoom"), z =>
		{
			z.camera2d_camera = cam;
			// The zoom takes 0.8 in, 1 held and 0.8 out, 2.6 in all. It zooms to 1.5 at (2, -1).
			z.f_zoomInTime = z.f_zoomOutTime = 0.8f;
			z.f_zoomStay = 1f;
			z.v3_finalPosition = new Vector3(2f, -1f, -10f);
			z.f_finalZoom = 1.5f;
			z.list_eventStartedListeners.Add(Listener(escort, "StartZoom"));
		});
		escort.v3_player2ZoomPosition = new Vector3(2f, -1.8f, -10f);
		escort.str_escortWithoutDoorSpriteName = "car_nodoor";
		// The chain's events are, in order, player 1's move, player 2's move and the zoom. When
		// the chain completes, it sends FinishEvent to the escort.
		chain.list_events.AddRange(new EventBase[] { escort.movePlayer_player1, escort.movePlayer_player2, escort.zoomEvent_zoom });
		chain.list_completeListeners.Add(Listener(escort, "FinishEvent"));

		// One dialog box and one text serve every escort dialog. They are children of the camera
		// at y -2.5 and start hidden.
		GameObject box = Sprite("DialogBox", cam.transform, "dialog_box", 1f, 0f, -2.5f).gameObject;
		tk2dTextMesh text = Text("DialogText", box.transform, "", 1f, 0f, 0f);
		box.SetActive(false);
		Func<string, string[], EventBase> dialog = (name, lines) => Dialogs(name, box, text, lines);
		escort.event_jurandir = dialog("Dialog_Jurandir", new[] { "JURANDIR: ", "Esse carro nao vai longe." });
		escort.event_izzy = dialog("Dialog_Izzy", new[] { "IZZY: ", "Vamos a pe, entao." });
		escort.event_tetinha = dialog("Dialog_Tetinha", new[] { "TETINHA: ", "Ninguem mexe no carro!" });
		escort.event_allejo = dialog("Dialog_Allejo", new[] { "ALLEJO: ", "Eu empurro." });
		// The chained assignment points all six pair fields at the one Dialog_Pair event, which is
		// built once.
		escort.event_jurandir_izzy = escort.event_jurandir_tetinha = escort.event_jurandir_allejo = escort.event_izzy_tetinha =
			escort.event_izzy_allejo = escort.event_tetinha_allejo = dialog("Dialog_Pair", new[] { "JURANDIR: ", "Esse carro nao vai longe.", "IZZY: ", "Vamos a pe, entao." });
		return escort;
	}

	/// <summary>A fighter walked to a point by keys of its own while its player's input is off.</summary>
	static MovePlayerEvent MovePlayer(string name, float x, float y, bool goToNext)
	{
		// Each move gets its own enabled key object, and locks right both at its start and at its
		// finish.
		return Add<MovePlayerEvent>(Obj(name), m =>
		{
			m.eventKeys_keys = Add<UserInputKeysForEvent>(Obj(name + "_Keys", m.transform), k => k.b_enabled = true);
			m.go_targetPosition = Obj(name + "_Target", m.transform, x, y);
			m.b_goToNextEventAfterStart = goToNext;
			m.b_startLockRight = m.b_finishLockRight = true;
		});
	}

	/// <summary>Lines said one after another (speaker, line, speaker, line...), each closed with Punch or Start.</summary>
	static EventBase Dialogs(string name, GameObject box, tk2dTextMesh text, string[] lines)
	{
		DispatcherListenersEvent group = Add<DispatcherListenersEvent>(Obj(name));
		// Lines come in speaker-and-line pairs, so the count must be even; an odd count makes
		// lines[i + 1] run past the end. For the four-line pair, i takes 0 and 2, giving children
		// _0 and _1.
		for (int i = 0; i < lines.Length; i += 2)
			group.list_eventsChildren.Add(Add<DialogEvent>(Obj(name + "_" + i / 2, group.transform), d =>
			{
				d.go_dialogContent = box;
				d.txt_dialog = text;
				d.str_initialString = lines[i];
				d.str_message = lines[i + 1];
				d.b_fillWithTime = true;
				d.f_timeToAddCharacter = 0.03f;
				d.b_authorizeJumpDialog = true;
				// Only the last pair hides the box. With four lines, i = 0 gives 2 >= 4, false,
				// and i = 2 gives 4 >= 4, true.
				d.b_hideBoxInEnd = i + 2 >= lines.Length;
			}));
		return group;
	}
}
