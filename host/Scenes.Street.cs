// The stage's street past the first waves. Early street: the neon sign's dispatcher (x 10), the dust particles (x 14,
// by view and range) and the rat (x 16). The escort truck (x 17-47): its intro chain, two breakdowns with a wave each (Wave3
// locks the camera at x 32, Wave4 at x 40) and its end at the bridge, where the music goes from the desert's to the
// bridge's; the dog (x 26) and the vomiting boy (x 35). The bridge (x 44-50) with its sky, clouds and boat, the night
// music by position (x 49-53), and the video store with Sr. Roberto (x 57). Range triggers follow the camera.
using System;
using System.Linq;
using UnityEngine;
using Wrap = tk2dSpriteAnimationClip.WrapMode;
using Kind = PlayerController.PLAYER_TYPE;

public static partial class Scenes
{
	static void Street(StageController stage, tk2dCamera cam)
	{
		InGameHudController hud = stage.hudController_inGameHud;
		GameObject view = cam.gameObject;
		Func<float, float, bool, RangeCheck> range = (min, max, outToo) => new RangeCheck { go_elementToEnterInRange = view, f_minRange = min, f_maxRange = max, b_activeOutOfRangeCheck = outToo };
		Func<string, AudioClipPlusBehaviour> music = name => { GameObject go = Obj("BGM_" + name); return Music(go, "bgm_" + name.ToLowerInvariant(), Add<AudioSource>(go)); };
		AudioClipPlusBehaviour ponte = stage.audioClipPB_bgmPonte = music("Ponte"), noite = stage.audioClipPB_bgmNoite = music("Noite");
		// the truck's end: the menu's desert music (handed over by the HUD) gives way to the bridge's, by time
		hud.mainMenuBGMTransition = Add<ChangeMusic>(Obj("Music_Ponte"), c =>
		{
			c.check_frustum = NoFrustum();
			c.audioSource_secondMusic = ponte;
			c.b_transictionForTime = true;
			c.f_totalTransictionTime = c.f_timeToEndDisableSound = c.f_timeToEndEnableSound = 2f;
		});

		// ---- the early street ----
		tk2dSpriteAnimator neon = Animated("Neon", null, 10f, 1.5f, Clip("Acesa", "neon_on", 2, 4f, Wrap.Loop), Clip("Apagada", "neon_off", 1, 1f, Wrap.Loop));
		Add<DispatcherTrigger>(Obj("Dispatcher_Neon", null, 10f, 1.5f), d =>
		{
			d.list_inFrustumDispatcher.Add(Listener(Ambient("Neon_On", neon, "Acesa", false), "PlayAnimation"));
			d.list_outFrustumDispatcher.Add(Listener(Ambient("Neon_Off", neon, "Apagada", false), "PlayAnimation"));
		});
		Add<ParticleEnvRandomizator>(Obj("Poeira", null, 14f, -1f), p =>
		{
			p.check_range = range(-3f, 3f, true);
			p.EfeitoAmbienteAr = Add<ParticleSystem>(Obj("Poeira_Ar", p.transform, 0f, 2f));
			p.EfeitoAmbienteChao = Add<ParticleSystem>(Obj("Poeira_Chao", p.transform));
			p.EfeitoAmbienteVoo = Add<ParticleSystem>(Obj("Poeira_Voo", p.transform, 0f, 3f));
		});
		tk2dSpriteAnimator rat = Animated("Rat", null, 16f, -1f, Clip("Run", "rat_run", 2, 8f, Wrap.Loop));
		Add<Rat>(rat.gameObject, r =>
		{
			r.animator = rat;
			r.path = new[] { Obj("Rat_Path1", null, 14.5f, -1f), Obj("Rat_Path2", null, 13f, -1.3f) };
			r.speed = 0.02f;
			r.audioSource = Add<AudioSource>(rat.gameObject, a => a.clip = new AudioClip("rat", 0.5f));
		});

		// ---- the escort truck ----
		Truck truck = Truck();
		TruckEnvironmentEvent escort = Add<TruckEnvironmentEvent>(Obj("TruckEvent", null, 24f, 0f), e =>
		{
			e.check_frustum = NoFrustum();
			e.check_range = range(0f, 40f, false);
			e.truck_truck = truck;
			e.changeMusic_music = hud.mainMenuBGMTransition;
			e.go_spawnPointPlayer1 = Obj("TruckSpawnP1", truck.transform, -1.5f, -0.1f);
			e.go_spawnPointPlayer2 = Obj("TruckSpawnP2", truck.transform, -1.5f, -1f);
		});
		Enemy sujinho = EnemyPrefab(Kind.SUJINHO), sapo = EnemyPrefab(Kind.SAPO), tetinha = EnemyPrefab(Kind.TETINHA), allejo = EnemyPrefab(Kind.ALLEJO);
		Wave third = TruckWave(stage, escort, range, "Wave3", 32f, new[] { sapo }, new[] { sapo, tetinha }, new[] { sapo, tetinha, allejo });
		Wave fourth = TruckWave(stage, escort, range, "Wave4", 40f, new[] { sujinho, allejo }, new[] { sujinho, allejo, tetinha }, new[] { sujinho, allejo, tetinha, sapo, allejo });
		Func<float, float, Wave, TruckBrokenPoint> broken = (start, end, wave) => new TruckBrokenPoint
		{
			wave_wavePoint = wave, b_endPoint = wave == null,
			go_startBrokenPoint = Obj("Broken_" + start, null, start, -1.5f), go_endBronkenPoint = Obj("Broken_" + start + "_End", null, end, -1.5f),
		};
		escort.list_brokenPoints.AddRange(new[] { broken(30f, 31f, third), broken(38f, 39f, fourth), broken(45f, 47f, null) });
		escort.executionEvents_events = TruckIntro(stage, cam, escort, truck);

		tk2dSpriteAnimator dog = Animated("Dog", null, 26f, 0.5f, Clip("Late", "dog_bark", 4, 8f, Wrap.Once), Clip("Abana", "dog_wag", 2, 4f, Wrap.Loop));
		Add<AnimationTrigger>(dog.gameObject, a =>
		{
			a.check_frustum = new FrustumCheck { b_activeOutFrustumCheck = false };
			a.sprAnim_animator = dog;
			a.str_animationName = "Late";
			a.b_singleAnimation = true;
			a.trigger_nextAnimation = Ambient("Dog_Wag", dog, "Abana", true);
			a.f_delayTimeToNextAnimation = 0.5f;
		});
		Add<MoveVomitaBoy>(Obj("VomitaBoy", null, 35f, 1f), m =>
		{
			m.start = Obj("VomitaBoy_Start", m.transform, 0f, 1f);
			m.target = Obj("VomitaBoy_Target", m.transform, 0f, -0.5f);
			m.go_moveObject = Sprite("VomitaBoy_Sprite", m.transform, "vomit_boy").gameObject;
			m.go_endObjectActive = Sprite("Vomit", null, "vomit", 1f, 35f, -1.2f).gameObject;
			m.go_endObjectActive.SetActive(false);
			m.speed = 1f;
		});

		// ---- the bridge and the night ----
		Add<BridgeArea>(Obj("Bridge", null, 44f, 0f), b =>
		{
			b.check_frustum = NoFrustum();
			b.check_range = range(-2f, 20f, false);
			b.array_backGroundItems = new[] { 44f, 47f }.Select((x, i) => new BackGroundTransition
			{
				go_start = Obj("Bridge" + i + "_Start", b.transform, x - 44f), go_end = Obj("Bridge" + i + "_End", b.transform, x - 41f),
				spr_sky = Sprite("Bridge" + i + "_Sky", null, "sky_day", 1f, x + 1.5f, 2.5f), spr_cloud = Sprite("Bridge" + i + "_Cloud", null, "clouds", 1f, x + 1.5f, 3f),
			}).ToArray();
			b.go_navio = Sprite("Navio", null, "boat", 1f, 51f, 1f).gameObject;
		});
		Add<ChangeMusic>(Obj("Music_Noite", null, 49f, 0f), c =>
		{
			c.check_frustum = NoFrustum();
			c.check_range = range(0f, 10f, false);
			c.go_objectReferenceToDisableEnableAudio = view;
			c.acp_firstMusic = ponte;
			c.audioSource_secondMusic = noite;
			c.go_startPointToDisableFirstSound = Obj("Noite_FadeOutStart", c.transform);
			c.go_endPointToDisableFirstSound = Obj("Noite_FadeOutEnd", c.transform, 3f);
			c.go_startPointToEnableSecondSound = Obj("Noite_FadeInStart", c.transform, 1f);
			c.go_endPointToEnableSecondSound = Obj("Noite_FadeInEnd", c.transform, 4f);
		});
		VideoStore(cam);
	}

	/// <summary>An animation a trigger plays (its own checks off: another trigger or a message starts it).</summary>
	static AnimationTrigger Ambient(string name, tk2dSpriteAnimator anim, string clip, bool loop)
	{
		return Add<AnimationTrigger>(Obj(name, anim.transform), a =>
		{
			a.check_frustum = NoFrustum();
			a.sprAnim_animator = anim;
			a.str_animationName = clip;
			a.b_loopAnimation = loop;
			a.f_timeInTheLoop = 2f;
		});
	}

	/// <summary>The truck, waiting out of play at x 17 on the upper lane; its hit box only hurts while it moves.</summary>
	static Truck Truck()
	{
		return Add<Truck>(Obj("Truck", null, 17f, -1.5f), t =>
		{
			t.sprAnim_animator = Animated("Truck_Sprite", t.transform, 0f, 0f, Clip("Parado", "truck_idle", 2, 4f, Wrap.Loop), Clip("Andando", "truck_drive", 2, 8f, Wrap.Loop), Clip("Quebrado", "truck_broken", 2, 4f, Wrap.Loop));
			t.spr_sombra = Sprite("Truck_Shadow", t.transform, "shadow");
			t.str_idleAnimation = "Parado";
			t.str_goRightAnimation = t.str_goLeftAnimation = "Andando";
			t.str_brokenAnimation = "Quebrado";
			t.f_normalVelocity = 10f;
			t.f_brokenVelocity = 2f;
			t.f_waveVelocity = 1f;
			t.f_berserkVelocity = 20f;
			t.f_waveDisplacement = 1f;
			t.f_timeToStartAvanceInWave = 5f;
			t.f_timeStepToMoveRight = 4f;
			t.particle_firstParticle = Add<ParticleSystem>(Obj("Truck_Backfire", t.transform, -1.2f, 0.2f));
			t.particle_smoke = Add<ParticleSystem>(Obj("Truck_Smoke", t.transform, 0.8f, 0.8f));
			t.audioS_source = Add<AudioSource>(t.gameObject);
			t.audioClipP_start = Sound("truck_start");
			t.audioClipP_startFail = Sound("truck_start_fail");
			t.audioClipP_broken = Sound("truck_broken");
			t.audioClipP_backfire = Sound("truck_backfire");
			t.audioClipP_hit = Sound("truck_hit");
			t.audioClipP_finalHorn = Sound("truck_final_horn");
			t.list_horns.Add(Sound("truck_horn"));
			t.list_cows.Add(Sound("cow"));
			t.f_minCowTime = 4f;
			t.f_maxCowTime = 8f;
			t.f_stoppedVolume = 0.3f;
			t.f_brokenVolume = 0.5f;
			t.f_goRightVolume = 1f;
			GameObject engine = Obj("Truck_Engine", t.transform);
			t.audioClipPB_engine = Music(engine, "truck_engine", Add<AudioSource>(engine));
			t.b_hideHitInStay = true;
			t.truckHit_truckHit = Add<TruckHit>(Obj("Truck_Hit", t.transform), h =>
			{
				h.collider_boxCollider = Add<BoxCollider>(h.gameObject, b => { b.center = new Vector3(0f, 0.3f, 0f); b.size = new Vector3(2.2f, 0.5f, 2f); });
				h.truck_truck = t;
				h.attack_truckAttack = Attack(AttackInfo.ATTACK_TYPE.KICK, "", 20f, true);
			});
			t.truckHit_truckHit.gameObject.SetActive(false);
		});
	}

	/// <summary>A breakdown's wave: it locks the camera at x once the camera passes there, and tells the truck when it starts and ends.</summary>
	static Wave TruckWave(StageController stage, TruckEnvironmentEvent escort, Func<float, float, bool, RangeCheck> range, string name, float x, Enemy[] easy, Enemy[] normal, Enemy[] hard)
	{
		return Add<Wave>(Obj(name, null, x, 0f), w =>
		{
			w.check_frustum = NoFrustum();
			w.check_range = range(-8f, 40f, false);
			w.go_objectReferenceToLockWave = w.gameObject;
			w.f_waveLimitRight = 6.4f;
			w.list_spawPoint.Add(Obj(name + "_SpawnRight", w.transform, 7.5f, -2f));
			w.list_spawPoint.Add(Obj(name + "_SpawnLeft", w.transform, -7f, -2.4f));
			w.list_spawEnemiesEasy.AddRange(easy);
			w.list_spawEnemiesNormal.AddRange(normal);
			w.list_spawEnemiesHard.AddRange(hard);
			w.list_startListeners.AddRange(new[] { Listener(stage.hudController_inGameHud, "HideGOArrow"), Listener(escort, "WaveStart") });
			w.list_endListeners.AddRange(new[] { Listener(stage.hudController_inGameHud, "CallGOArrow"), Listener(stage, "WaveEndAddPower"), Listener(escort, "WaveEnd") });
		});
	}

	/// <summary>
	/// The truck's intro, one event of each kind in turn: the driver's line, a chicken running across (path), the truck
	/// driving in (time; the GO arrow hides until the truck sets off), a fighter's move (nothing in the game gives it a fighter, so it passes on), the driver waving,
	/// the horn, the sign fading in, a zoom on the truck, the engine revving, a wait for Punch or Start, the truck sent off.
	/// </summary>
	static ExecutionEventsController TruckIntro(StageController stage, tk2dCamera cam, TruckEnvironmentEvent escort, Truck truck)
	{
		ExecutionEventsController chain = Add<ExecutionEventsController>(Obj("TruckChain"), c => c.check_frustum = NoFrustum());
		Transform t = chain.transform;
		GameObject box = Sprite("TruckDialogBox", cam.transform, "dialog_box", 1f, 0f, -2.5f).gameObject;
		tk2dTextMesh text = Text("TruckDialogText", box.transform, "");
		box.SetActive(false);
		GameObject chicken = Sprite("Chicken", null, "chicken", 1f, 27f, -1.2f).gameObject;
		chicken.SetActive(false);
		tk2dSpriteAnimator driver = Animated("Truck_Driver", truck.sprAnim_animator.transform, 0.5f, 0.6f, Clip("Acena", "driver_wave", 4, 8f, Wrap.Once));
		chain.list_events.AddRange(new EventBase[]
		{
			Add<DialogEvent>(Obj("Truck_Dialog", t), d =>
			{
				d.go_dialogContent = box;
				d.txt_dialog = text;
				d.str_initialString = "MOTORISTA: ";
				d.str_message = "Abram caminho, o caminhao vai passar!";
				d.b_fillWithTime = true;
				d.f_timeToAddCharacter = 0.03f;
				d.b_authorizeJumpDialog = d.b_hideBoxInEnd = true;
			}),
			Add<MoveEvent>(Obj("Chicken_Run", t), m =>
			{
				m.go_objectToMove = chicken;
				m.b_moveWithPath = true;
				m.array_path = new[] { Obj("Chicken_Path1", t, 28f, -2f), Obj("Chicken_Path2", t, 29.5f, -2.9f) };
				m.f_speed = 0.05f;
				m.b_disableObjectAtEndOfPath = true;
			}),
			Add<MoveEvent>(Obj("Truck_DriveIn", t), m =>
			{
				m.go_objectToMove = truck.gameObject;
				m.b_moveWithPosition = true;
				m.v3_endPosition = new Vector3(23f, -1.5f, 0f);
				m.f_timeToCompletoDesloc = 1.5f;
				m.list_eventStartedListeners.Add(Listener(stage.hudController_inGameHud, "HideGOArrow"));
			}),
			MovePlayer("Truck_MovePlayer", 26f, -2.6f, false),
			Add<AnimationEvent>(Obj("Driver_Wave", t), a => { a.sprAnim_animator = driver; a.str_animationName = "Acena"; a.b_endAnimationsFinishEvent = true; }),
			Add<PlayAudioEvent>(Obj("Truck_Horn", t), p =>
			{
				p.audioClipP_audioClip = Sound("truck_long_horn", Add<AudioSource>(p.gameObject));
				p.b_playSfx = p.b_completeEventAudioFinish = true;
			}),
			Add<SpriteAlphaEvent>(Obj("Sign_FadeIn", t), s =>
			{
				s.spr_sprite = Sprite("Sign_Escolta", null, "sign_escolta", 0f, 28f, 1.5f);
				s.f_time = 0.5f;
				s.f_finalAlpha = 255f;
			}),
			Add<ZoomEvent>(Obj("Truck_Zoom", t), z =>
			{
				z.camera2d_camera = cam;
				z.f_zoomInTime = z.f_zoomOutTime = z.f_zoomStay = 0.5f;
				z.v3_finalPosition = new Vector3(23f, -1f, -10f);
				z.f_finalZoom = 1.3f;
				z.list_eventStartedListeners.Add(Listener(stage.escortEvent_event, "StartZoom"));
				z.list_eventCompletionListeners.Add(Listener(stage.escortEvent_event, "FinishZoom"));
			}),
			Add<ChangeSoundVolumeEvent>(Obj("Engine_Rev", t), v => { v.audioClipPB_clip = truck.audioClipPB_engine; v.f_time = 1f; v.f_finalVolume = 1f; }),
			Add<JumpEvent>(Obj("Truck_Wait", t), j => { j.b_jumpTime = true; j.f_time = 5f; }),
			Add<DispatcherListenersEvent>(Obj("Truck_Go", t), d =>
			{
				d.f_delayTimeToCompleteEvent = 0.5f;
				d.list_eventStartedListeners.Add(Listener(escort, "GoRightInfinity"));
				d.list_eventCompletionListeners.Add(Listener(stage.hudController_inGameHud, "CallGOArrow"));
			}),
		});
		chain.list_completeListeners.Add(Listener(escort, "EndPresentation"));
		return chain;
	}

	/// <summary>
	/// The video store at the stage's end (x 57): once the camera is there, Sr. Roberto locks the players, the store's
	/// glass is knocked and breaks (frame events), the heroes present have their say, and the game goes back to the menu.
	/// </summary>
	static void VideoStore(tk2dCamera cam)
	{
		tk2dSpriteAnimationClip glass = Clip("Quebra", "store_glass", 6, 6f, Wrap.Once);
		glass.frames[1].triggerEvent = glass.frames[2].triggerEvent = glass.frames[4].triggerEvent = true;
		glass.frames[1].eventInfo = glass.frames[2].eventInfo = "Batida_No_Vidro";
		glass.frames[4].eventInfo = "Vidro_Quebrando";
		tk2dSpriteAnimator store = Animated("Locadora_Vitrine", null, 57f, 0.5f, glass);
		ExecutionEventsController chain = Add<ExecutionEventsController>(Obj("EndingChain"), c => c.check_frustum = NoFrustum());
		GameObject box = Sprite("EndingDialogBox", cam.transform, "dialog_box", 1f, 0f, -2.5f).gameObject;
		tk2dTextMesh text = Text("EndingDialogText", box.transform, "");
		box.SetActive(false);
		string[] heroes = { "Jurandir", "Izzy", "Tetinha", "Allejo" };
		string[][] lines =
		{
			new[] { "JURANDIR: ", "Seu Roberto, a fita ta aqui!" }, new[] { "IZZY: ", "E rebobinada, viu?" },
			new[] { "TETINHA: ", "Cade a multa agora?" }, new[] { "ALLEJO: ", "Tem lancamento?" },
		};
		Func<int[], EventBase> say = who => Dialogs("Ending_" + string.Join("_", who.Select(i => heroes[i])), box, text, who.SelectMany(i => lines[i]).ToArray());
		Add<SrRoberto>(Obj("SrRoberto", null, 57f, 0f), r =>
		{
			r.check_frustum = NoFrustum();
			r.check_range = new RangeCheck { go_elementToEnterInRange = cam.gameObject, f_minRange = -3.5f, f_maxRange = 10f, b_activeOutOfRangeCheck = false };
			r.executionEvents_events = chain;
			r.sprAnim_locadora = store;
			AudioSource source = Add<AudioSource>(r.gameObject);
			r.audioClipP_hit = Sound("glass_knock", source);
			r.audioClipP_glass = Sound("glass_break", source);
			r.event_jurandir = say(new[] { 0 });
			r.event_izzy = say(new[] { 1 });
			r.event_tetinha = say(new[] { 2 });
			r.event_allejo = say(new[] { 3 });
			r.event_jurandir_izzy = say(new[] { 0, 1 });
			r.event_jurandir_tetinha = say(new[] { 0, 2 });
			r.event_jurandir_allejo = say(new[] { 0, 3 });
			r.event_izzy_tetinha = say(new[] { 1, 2 });
			r.event_izzy_allejo = say(new[] { 1, 3 });
			r.event_tetinha_allejo = say(new[] { 2, 3 });
			chain.list_events.Add(Add<AnimationEvent>(Obj("Store_Glass", chain.transform), a => { a.sprAnim_animator = store; a.str_animationName = "Quebra"; a.b_endAnimationsFinishEvent = true; }));
			chain.list_completeListeners.Add(Listener(r, "FinishEvent"));
		});
	}
}
