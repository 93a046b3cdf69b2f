// The scenes, built in code by name when the game loads them: only the objects and field values that the
// scene's components read. Missing art is a blank placeholder: sprites name a sprite of a placeholder collection.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static bool Build(string name)
	{
		switch (name)
		{
			case "Logo": Logo(); return true;
			case "Aviso": Aviso(); return true;
			case "Controles": Controles(); return true;
			case "MainMenu": MainMenu(); return true;
			case "Fortaleza_Hud": Stage(); return true;
			default: return false;
		}
	}

	// ---- building blocks ----
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>A placeholder sprite collection: one blank definition a name.</summary>
	public static tk2dSpriteCollectionData Collection(params string[] names)
	{
		var defs = new List<tk2dSpriteDefinition>();
		foreach (string n in names) defs.Add(new tk2dSpriteDefinition { name = n });
		return new tk2dSpriteCollectionData { name = "placeholder", spriteDefinitions = defs.ToArray() };
	}

	public static T Sprite<T>(string name, Transform parent, string spriteName, float alpha = 1f, float x = 0f, float y = 0f) where T : tk2dBaseSprite
	{
		GameObject go = Obj(name, parent, x, y);
		T s = go.AddComponent<T>();
		s.Collection = Collection(spriteName);
		s.SetSprite(0);
		s.color = new Color(1f, 1f, 1f, alpha);
		return s;
	}
	public static tk2dSprite Sprite(string name, Transform parent, string spriteName, float alpha = 1f, float x = 0f, float y = 0f)
	{
		return Sprite<tk2dSprite>(name, parent, spriteName, alpha, x, y);
	}

	public static tk2dTextMesh Text(string name, Transform parent, string text, float alpha = 1f, float x = 0f, float y = 0f)
	{
		return Add<tk2dTextMesh>(Obj(name, parent, x, y), t => { t.text = text; t.color = new Color(1f, 1f, 1f, alpha); });
	}

	/// <summary>The scene's main camera: orthographic, driven by a tk2dCamera, tagged MainCamera.</summary>
	public static tk2dCamera MainCamera(float x = 0f, float y = 0f)
	{
		GameObject go = Obj("Main Camera", null, x, y, -10f);
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		return go.AddComponent<tk2dCamera>();
	}

	// ---- scene 0: the splash, and what outlives it ----
	static void Logo()
	{
		MainCamera();
		Persistent();
		Add<LogoFade>(Obj("LogoFade"), l =>
		{
			l.galbelor = Sprite("Logo_Studio", l.transform, "logo_studio", 0f, 0f, 0.5f);
			l.parceria = Text("Parceria", l.transform, "em parceria com", 0f, 0f, 0f);
			l.vidas99 = Sprite("Logo_Game", l.transform, "logo_game", 0f, 0f, -0.5f);
			l.durationByLogo = 1f;
		});
	}

	/// <summary>GlobalInfo with both players' keys and on-screen controls, and the analytics helper.</summary>
	static void Persistent()
	{
		GameObject global = Obj("GlobalInfo");
		GlobalInfo info = global.AddComponent<GlobalInfo>();
		info.input_player1 = PlayerInput(global.transform, 1);
		info.input_player2 = PlayerInput(global.transform, 2);
		Roster(info);
		Add<GoogleAnalyticsHelper>(Obj("GoogleAnalytics"));
	}

	static UserInputKeys PlayerInput(Transform parent, int player)
	{
		UserInputKeys keys = Add<UserInputKeys>(Obj("Player" + player + "Input", parent));
		keys.playerId_id = player == 1 ? PlayerStageInfo.PLAYER_ID.PLAYER_1 : PlayerStageInfo.PLAYER_ID.PLAYER_2;
		keys.b_enabled = true;
		// PlayerInput tells a double tap (the same direction twice: a run) from two directions by these codes.
		keys.key_left = KeyCode.LeftArrow; keys.key_right = KeyCode.RightArrow; keys.key_up = KeyCode.UpArrow; keys.key_down = KeyCode.DownArrow;
		keys.joystick_mobile = Stick.Build(player);
		return keys;
	}

	// ---- the notice and the controls screen ----
	static void Aviso()
	{
		MainCamera();
		Add<DisclaimerController>(Obj("Disclaimer"), d =>
		{
			Sprite("Aviso_Texto", d.transform, "aviso");
			d.sprite = Sprite("Fade", d.transform, "black", 0f);
			d.disclaimerTime = 3f;
		});
	}

	static void Controles()
	{
		MainCamera();
		Add<InputHudController>(Obj("InputHudController"), c =>
		{
			Sprite("Controles", c.transform, "controles");
			c.sprite = Sprite("Fade", c.transform, "black", 0f);
		});
	}
}
