// The main menu scene (press start, menu, options, character selection, Konami code) and the roster of selectable characters.
using System;
using System.Collections.Generic;
using UnityEngine;
using Wrap = tk2dSpriteAnimationClip.WrapMode;

public static partial class Scenes
{
	/// <summary>The roster, by GlobalInfo id (ID_MAH 4 and ID_TETINHA 5 are the bonus ones, locked at start).</summary>
	static readonly string[] rosterNames = { "Juras", "Izzy", "Evans", "Bruno", "Mah", "Tetinha" };
	/// <summary>The menu's slots, in the order of its OnTouchCharacter... items, as roster ids.</summary>
	static readonly int[] slotIds = { 0, 1, 2, 3, 5, 4 };
	/// <summary>
	/// The roster's fighter prefabs, in roster-id order. Roster rebuilds them when the array is
	/// null or its first entry reads as null.
	/// </summary>
	static PlayerController[] fighters;

	/// <summary>
	/// Everything but the stage music sits under MAIN_MENU_ADDITIVE_CONTENT (the stage removes it); the touch
	/// items are the OnTouch... messages of the object MainMenuHudController.
	/// </summary>
	static void MainMenu()
	{
		// The camera is reparented under the content root with worldPositionStays false, so its
		// local offset is kept.
		Transform content = Obj(MainMenuHudController.MAIN_MENU_SCENE_ADDITIVE_ELEMENTS_PARENT_NAME).transform;
		tk2dCamera cam = MainCamera();
		cam.transform.SetParent(content, false);
		// The "sertao" track's source and behaviour go on this object, which is created without a
		// parent, unlike the rest of the scene.
		GameObject sertao = Obj(MainMenuHudController.MAIN_MENU_SCENE_BGM_AUDIO_SOURCE_NAME);
		Add<MainMenuHudController>(Obj("MainMenuHudController", content), m =>
		{
			m.cam2d = cam;
			m.cameraEndPosition = 10f;
			m.hudSFXAudioSource = Add<AudioSource>(m.gameObject);
			m.hudSFXControl_Selection = Sound("menu_select");
			m.hudSFXControl_Confirmation = Sound("menu_confirm");
			m.hudSFXControl_Cancel = Sound("menu_cancel");
			// The menu theme and the selection theme share the one source on "BGM".
			m.hudBGMAudioSource = Add<AudioSource>(Obj("BGM", content));
			m.hudBGMControl_Main = Music(m.hudBGMAudioSource.gameObject, "bgm_menu", m.hudBGMAudioSource);
			m.hudBGMControl_CharSelection = Music(m.hudBGMAudioSource.gameObject, "bgm_selection", m.hudBGMAudioSource);
			m.hudSFXControl_Sertao = Music(sertao, "sertao", Add<AudioSource>(sertao));
			// Both frustum checks are off and the transition runs on time, with the transition and
			// both sound fades each taking 2 s.
			m.changeMusic_SelectSertao = Add<ChangeMusic>(Obj("ChangeMusic_Sertao", content), c =>
			{
				c.check_frustum = new FrustumCheck { b_activeInFrustumCheck = false, b_activeOutFrustumCheck = false };
				c.check_range = new RangeCheck();
				c.b_transictionForTime = true;
				c.f_totalTransictionTime = c.f_timeToEndDisableSound = c.f_timeToEndEnableSound = 2f;
			});

			// press start: the logo, the car, the rolling background, the Konami code
			Add<LogoMenu>(Animated("Logo_Menu", content, 0f, 2f, Clip("Logo", "logo", 4, 8f, Wrap.Once)).gameObject, l => l.timeToPlay = 3f);
			m.pressioneStart = Sprite("Pressione_Start", content, "pressione_start", 1f, 0f, -1f).gameObject;
			m.carObject = Obj("CAR_SPRITE", content);
			m.carSpriteAnimator = Animated("Car", m.carObject.transform, 0f, 0f, Clip("Drive", "car", 2, 8f, Wrap.Loop));
			m.carSpriteAnimator.playAutomatically = true;
			// A "car_nodoor" definition is appended after car_0 and car_1, so it gets id 2 and the
			// drive clip's ids stay valid. The array is replaced, not resized.
			tk2dSpriteCollectionData carArt = m.carSpriteAnimator.Sprite.Collection;
			carArt.spriteDefinitions = new List<tk2dSpriteDefinition>(carArt.spriteDefinitions) { new tk2dSpriteDefinition { name = "car_nodoor" } }.ToArray();
			m.carPivot_Left = Obj("CarPivot_Left", content, -6f, -2.5f).transform;
			m.carPivot_Center = Obj("CarPivot_Center", content, 0f, -2.5f).transform;
			// This source serves the engine loop, whose Music behaviour ties it to the BGM option.
			AudioSource car = Add<AudioSource>(m.carObject);
			m.hudSFXControl_CarLoop = Music(m.carObject, "car_loop", car);
			AudioSource carSfx = Add<AudioSource>(m.carObject); // the engine loop's source follows the BGM option
			// The fail and explode sounds share a second source.
			m.hudSFXControl_CarFail = Sound("car_fail", carSfx);
			m.hudSFXControl_CarExplode = Sound("car_explode", carSfx);
			// The two parallax sprites start 9.6 apart, at x 0 and 9.6, and the reset position is
			// -9.6.
			m.parallaxBG_01 = Sprite("Parallax_01", content, "parallax", 1f, 0f, 0f).gameObject;
			m.parallaxBG_02 = Sprite("Parallax_02", content, "parallax", 1f, 9.6f, 0f).gameObject;
			m.parallaxResetPositionX = -9.6f;
			m.bgBlocker = Sprite("BG_Blocker", content, "black", 0.5f).gameObject;
			m.code_konamiCode = Add<KonamiCode>(Obj("KonamiCode", content), k =>
			{
				k.audioClipP_soundEffect = Sound("konami", Add<AudioSource>(k.gameObject));
				k.particleSystem_particleEffect = Add<ParticleSystem>(Obj("Konami_Particles", k.transform));
				k.go_text = Text("Konami_Text", k.transform, "Mah desbloqueada!", 1f, 0f, 3f).gameObject;
				// The Konami text starts hidden; f_textTime is 3.
				k.go_text.SetActive(false);
				k.f_textTime = 3f;
			});

			// the main menu: its five buttons
			m.mainMenuPanel = Obj("MainMenuPanel", content);
			// Each Column row is at top minus 0.75 times its index, so these buttons sit at x 4
			// and y 1.5, 0.75, 0, -0.75, -1.5. A name repeated in the list takes the height of its
			// first occurrence.
			m.mainMenuBtns = Column(m.mainMenuPanel.transform, 4f, 1.5f, "Btn_Start", "Btn_Options", "Btn_Controls", "Btn_Credits", "Btn_Exit");
			// Only the buttons' sprites fade, as there are no texts to fade.
			m.mainMenuObjectsToFade = Array.ConvertAll(m.mainMenuBtns, b => b.GetComponent<tk2dBaseSprite>());
			m.mainMenuTextsToFade = new tk2dTextMesh[0];
			m.mainMenuBtnOutline = Sprite("MainMenu_Outline", m.mainMenuPanel.transform, "outline").gameObject;

			// character selection: a slot a character, a cursor a player
			m.characterSelectionMenuPanel = Obj("CharacterSelectionPanel", content);
			// Slot i sits at x = -3 + 3 × (i % 3), in the row y 1 for i < 3 and y -1.5 otherwise.
			// For example, slot 4 holds id 5, "Tetinha", at (0, -1.5).
			for (int i = 0; i < slotIds.Length; i++)
				m.selectableCharacters.Add(Slot(m.characterSelectionMenuPanel.transform, rosterNames[slotIds[i]], slotIds[i], -3f + 3f * (i % 3), i < 3 ? 1f : -1.5f));
			// Each slot's own tk2dSprite goes into the fade list.
			m.characterSelectionMenuObjectsToFade = m.selectableCharacters.ConvertAll(s => (tk2dBaseSprite)s.GetComponent<tk2dSprite>()).ToArray();
			m.characterSelectionMenuTextsToFade = new tk2dTextMesh[0];
			// Each player's selector is created hidden by Selector.
			m.selectorOutlinesP1 = Selector(m.characterSelectionMenuPanel.transform, "Selector_P1");
			m.selectorOutlinesP2 = Selector(m.characterSelectionMenuPanel.transform, "Selector_P2");

			// options: SFX volume, BGM volume, BGM track, difficulty (and the transparency's touch items)
			m.optionsPanel = Obj("OptionsPanel", content);
			Transform options = m.optionsPanel.transform;
			// The option rows and their outlines share the same positions: x -3, y 1.5 down to
			// -0.75.
			m.optionsElements = Column(options, -3f, 1.5f, "Option_Sfx", "Option_Bgm", "Option_Track", "Option_Difficulty");
			m.optionElementOutline = Column(options, -3f, 1.5f, "Outline_Sfx", "Outline_Bgm", "Outline_Track", "Outline_Difficulty");
			// Each bar row has six sprites at x 0, 0.4, up to 2.0.
			m.sfxVolumeBars = Bars(options, "SfxBar", 1.5f);
			m.musicVolumeBars = Bars(options, "BgmBar", 0.75f);
			m.transpBars = Bars(options, "TranspBar", -1.5f);
			m.txt_currentBGMName = Text("BGM_Name", options, "BGM 1", 1f, 0f, 0f);
			m.txt_currentDifficulty = Text("Difficulty", options, "Normal", 1f, 0f, -0.75f);
			m.optionBGMPreviews = new List<DetailedBGMInfo>();
			// The three previews are 60 s clips from "bgm_1" to "bgm_3", with no source, named
			// "BGM 1" to "BGM 3". The first matches the label's starting text.
			for (int i = 1; i <= 3; i++) m.optionBGMPreviews.Add(new DetailedBGMInfo { acp_audio = Sound("bgm_" + i, null, 60f), bgmName = "BGM " + i });
			m.optionSfxPreviews = new List<AudioClipPlus> { Sound("sfx_preview") };
			m.optionSfxPreviewAudioSource = Add<AudioSource>(m.optionsPanel);

			// controls, credits, quit confirmation
			m.controlsPanel = Obj("ControlsPanel", content);
			m.controlsPanel_control = Sprite("Controls", m.controlsPanel.transform, "controles").gameObject;
			m.creditsPanel = Obj("CreditsPanel", content);
			m.creditsContent = Text("Credits_Content", m.creditsPanel.transform, "Creditos").gameObject;
			m.creditsStartPositionY = -3f;
			m.creditsEndPositionY = 3f;
			m.quitConfirmationPanel = Obj("QuitConfirmationPanel", content);
			m.quitConfirmationButtons = Column(m.quitConfirmationPanel.transform, 0f, 0.5f, "Btn_ConfirmExit", "Btn_CancelExit");
			m.quitConfirmationOutline = Sprite("Quit_Outline", m.quitConfirmationPanel.transform, "outline").gameObject;
			// Every panel starts switched off, while the press-start objects stay as they were
			// created.
			foreach (GameObject panel in new[] { m.mainMenuPanel, m.characterSelectionMenuPanel, m.optionsPanel, m.controlsPanel, m.creditsPanel, m.quitConfirmationPanel })
				panel.SetActive(false);
		});
	}

	static AudioClipPlus Sound(string clip, AudioSource source = null, float seconds = 1f)
	{
		// The clip is named and given a length in seconds, 1 by default; with no source passed,
		// audioS_audioSource stays null.
		return new AudioClipPlus { audioC_audioClip = new AudioClip(clip, seconds), audioS_audioSource = source };
	}

	/// <summary>A music track whose volume follows the BGM option.</summary>
	static AudioClipPlusBehaviour Music(GameObject go, string clip, AudioSource source)
	{
		// The clip is 60 s long, and the behaviour's BGM flag is set.
		return Add<AudioClipPlusBehaviour>(go, b => { b.acp_audioClip = Sound(clip, source, 60f); b.b_upadeVolumeFoBgm = true; });
	}

	/// <summary>A clip of a few frames, each frame a sprite of its own placeholder collection (NAME_0, NAME_1...).</summary>
	static tk2dSpriteAnimationClip Clip(string name, string sprite, int frames, float fps, Wrap wrap)
	{
		string[] names = new string[frames];
		// Clip("Logo", "logo", 4, ...) names logo_0 to logo_3, and each call builds a collection
		// of its own, so the frame ids are simply 0 to frames - 1.
		for (int i = 0; i < frames; i++) names[i] = sprite + "_" + i;
		tk2dSpriteCollectionData c = Collection(names);
		var clip = new tk2dSpriteAnimationClip { name = name, fps = fps, wrapMode = wrap, frames = new tk2dSpriteAnimationFrame[frames] };
		for (int i = 0; i < frames; i++) clip.frames[i] = new tk2dSpriteAnimationFrame { spriteCollection = c, spriteId = i };
		return clip;
	}

	static tk2dSpriteAnimator Animated(string name, Transform parent, float x, float y, params tk2dSpriteAnimationClip[] clips)
	{
		// The sprite starts with an empty sprite name and takes the first clip's collection, so at
		// least one clip with one frame is needed or the call throws.
		tk2dSprite s = Sprite(name, parent, "", 1f, x, y);
		s.Collection = clips[0].frames[0].spriteCollection;
		return Add<tk2dSpriteAnimator>(s.gameObject, a => a.Library = new tk2dSpriteAnimation { clips = clips });
	}

	/// <summary>Sprites one under another, named and drawn by their names.</summary>
	static GameObject[] Column(Transform parent, float x, float top, params string[] names)
	{
		return Array.ConvertAll(names, n => Sprite(n, parent, n.ToLowerInvariant(), 1f, x, top - 0.75f * Array.IndexOf(names, n)).gameObject);
	}

	static tk2dBaseSprite[] Bars(Transform parent, string name, float y)
	{
		// There are always exactly six bars.
		var bars = new tk2dBaseSprite[6];
		for (int i = 0; i < bars.Length; i++) bars[i] = Sprite(name + "_" + i, parent, "bar", 1f, 0.4f * i, y);
		return bars;
	}

	/// <summary>A character's slot: its preview (Idle, Combo), its locked picture, its voice's source.</summary>
	static CharacterSelectionInfo Slot(Transform parent, string name, int id, float x, float y)
	{
		// The slot is a "slot" sprite, and its preview's clips Idle and Combo draw from
		// collections like "juras_idle_0".
		CharacterSelectionInfo s = Add<CharacterSelectionInfo>(Sprite("Slot_" + name, parent, "slot", 1f, x, y).gameObject);
		s.playerId = id;
		s.playerName = name;
		string art = name.ToLowerInvariant();
		s.playerPreview = Animated(name + "_Preview", s.transform, 0f, 0f, Clip("Idle", art + "_idle", 2, 4f, Wrap.Loop), Clip("Combo", art + "_combo", 4, 8f, Wrap.Loop));
		s.playerLockedPreview = Sprite(name + "_Locked", s.transform, art + "_locked");
		s.playerAudioSource = Add<AudioSource>(s.gameObject);
		return s;
	}

	/// <summary>A player's cursor: its upper-row and lower-row markers.</summary>
	static GameObject Selector(Transform parent, string name)
	{
		GameObject go = Obj(name, parent);
		// Marker sprite names come from the lower-cased object name, for example
		// "selector_p1_cima".
		Sprite("Cima", go.transform, name.ToLowerInvariant() + "_cima");
		Sprite("Baixo", go.transform, name.ToLowerInvariant() + "_baixo");
		go.SetActive(false);
		return go;
	}

	/// <summary>The selectable characters, each with its fighter prefab (built once, again after a boot destroyed them).</summary>
	static void Roster(GlobalInfo info)
	{
		// The prefabs are built only when none exist or the first reads as null. Each call still
		// appends six entries to info.list_selectableCharacters, so calling it twice on the same
		// info doubles the list.
		if (fighters == null || fighters[0] == null) fighters = Array.ConvertAll(rosterNames, FighterPrefab);
		for (int i = 0; i < rosterNames.Length; i++)
		{
			string art = rosterNames[i].ToLowerInvariant();
			info.list_selectableCharacters.Add(new SelectableCharacter
			{
				controller_playerController = fighters[i],
				character_name = rosterNames[i],
				str_selectableIcon = "thumb_" + art,
				str_lockedIcon = "thumb_" + art + "_locked",
				b_enabled = i != GlobalInfo.ID_MAH && i != GlobalInfo.ID_TETINHA,
				selectionAudio = new List<AudioClipPlus> { Sound("voice_" + art) },
			});
		}
	}
}
