// The stage's ambient props, the balance panel and the debug mover.
// Along the street (x): the flickering lamp 3, the barrel 9, the auto parts store 10, the manhole steam 14, the billboard
// 16, the sex shop 23, the bar 30, a street light 36, windows 41, a TV glow 46, the video store 56.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void Props(StageController stage, tk2dCamera cam)
	{
		Func<string, Transform, float, float, GameObject> lit = (name, parent, x, y) => Sprite(name, parent, name.ToLowerInvariant(), 1f, x, y).gameObject;

		// a building whose door lamp flickers until it breaks, once, with sparks and a sound
		Add<GenericBuild>(Obj("Build_Lamp", null, 3f, 0.5f), b =>
		{
			b.blink = true;
			b.door = lit("Build_Door", b.transform, 0f, 0f);
			b.sparks = Add<ParticleSystem>(Obj("Build_Sparks", b.transform, 0f, 0.7f));
			b.sparks.gameObject.AddComponent<MeshRenderer>();
			b.lamp = Add<AudioSource>(b.gameObject, a => a.clip = new AudioClip("lamp_break", 0.5f));
			b.timeToBreak = 8.88f; // Start makes it a deadline 8.88 to 17.76 s on from then
		});

		// the barrel by the wall, sorted once by its foot's height as the fighters are (order 2 a step, lower in front)
		Add<LayerSorting>(Obj("Barrel", null, 9f, -1.6f), l =>
		{
			l.list_sprites = new List<tk2dSprite> { Sprite("Barrel_Sprite", l.transform, "barrel", 1f, 0f, 0.4f) };
			l.trans_transformBase = l.transform;
			l.i_multiplyBonus = 2;
			l.b_inverseValue = true;
		});

		Add<AutoPecas>(Obj("AutoPecas", null, 10f, 1f), a =>
		{
			a.spr_autoNeon = Sprite("AutoPecas_Neon", a.transform, "autopecas_neon", 1f, 0f, 1f);
			a.spr_bandeiraEsq = Sprite("AutoPecas_FlagLeft", a.transform, "flag", 1f, -1.5f, 0.5f);
			a.spr_bandeiraDir = Sprite("AutoPecas_FlagRight", a.transform, "flag", 1f, 1.5f, 0.5f);
			a.spr_carroEsq = Sprite("AutoPecas_CarLeft", a.transform, "car_neon", 1f, -1f, 0f);
			a.spr_carroDir = Sprite("AutoPecas_CarRight", a.transform, "car_neon", 1f, 1f, 0f);
			a.f_neonTime = 0.5f;
			a.f_autoPecasTime = 1f;
		});

		// steam from a manhole, its order following the height of its first particle
		ParticleSystem steam = Add<ParticleSystem>(Obj("Manhole_Steam", null, 14f, -2.2f));
		steam.gameObject.AddComponent<MeshRenderer>();
		steam.Play();
		Add<ParticlesLayerOrder>(steam.gameObject, p => { p.particleSystem_system = steam; p.b_dynamicLayerOrder = true; p.i_multiplyBonus = 2; p.b_inverseValue = true; });

		Add<Outdoor>(Obj("Outdoor", null, 16f, 2f), o =>
		{
			o.spr_outdoorOn = Sprite("Outdoor_On", o.transform, "outdoor_on");
			o.spr_outdoorOff = Sprite("Outdoor_Off", o.transform, "outdoor_off");
			o.f_minTimeToStartBlink = 2f;
			o.f_maxTimeToStartBlink = 4f;
			o.f_blinkTime = 0.1f;
		});

		Add<SexyShop>(Obj("SexyShop", null, 23f, 1f), s =>
		{
			s.sexyShopNeon = lit("SexyShop_Neon", s.transform, 0f, 1f);
			s.timeNeon = 0.6f;
			s.redHeart = new[] { lit("Heart_Red0", s.transform, -1f, 0f), lit("Heart_Red1", s.transform, 0f, 0f), lit("Heart_Red2", s.transform, 1f, 0f) };
			s.greenHeart = new[] { lit("Heart_Green0", s.transform, -1f, -0.4f), lit("Heart_Green1", s.transform, 0f, -0.4f), lit("Heart_Green2", s.transform, 1f, -0.4f) };
			s.timeHeart = 0.4f;
		});

		// the bar's two logos take turns: the back one starts off
		Add<Bar>(Obj("Bar", null, 30f, 1.5f), b =>
		{
			b.logoFront = lit("Bar_LogoFront", b.transform, 0f, 0f);
			b.logoBackside = lit("Bar_LogoBack", b.transform, 0f, 0f);
			b.logoBackside.SetActive(false);
			b.timeNeon = 0.8f;
		});

		Add<ChangeAlpha>(Obj("StreetLight", null, 36f, 1f), c =>
		{
			c.sprite = Sprite("StreetLight_Glow", c.transform, "light_glow", 0.8f);
			c.alphaMin = 0.2f;
			c.alphaMax = 0.8f;
			c.frequency = 0.05f;
			c.maxTimeWait = 3f;
		});

		Add<DefaultChangeAlpha>(Obj("Windows", null, 41f, 1f), d =>
		{
			d.sprites = new[] { Add<SpriteRenderer>(Obj("Window0", d.transform, -0.5f, 0f)), Add<SpriteRenderer>(Obj("Window1", d.transform, 0.5f, 0f)) };
			d.alphaMin = 0.1f;
			d.alphaMax = 0.6f;
			d.frequency = 0.05f;
			d.maxTimeWait = 3f;
		});

		Add<RandomAlpha>(Sprite("TV_Glow", null, "tv_glow", 0.5f, 46f, 0.8f).gameObject, r => { r.alphaMin = 0.2f; r.alphaMax = 0.7f; r.maxTimeWait = 0.3f; });

		Add<Locadora>(Obj("Locadora", null, 56f, 1.5f), l =>
		{
			l.spr_RBRONeon = Sprite("Locadora_RBRO", l.transform, "neon_rbro", 1f, -0.5f, 0f);
			l.spr_OETNeon = Sprite("Locadora_OET", l.transform, "neon_oet", 1f, 0.5f, 0f);
			l.spr_gamesNeon = Sprite("Locadora_Games", l.transform, "neon_games", 1f, 0f, -0.6f);
			l.f_timeRoberto = 1f;
			l.f_timeRobertoBlink = 0.2f;
			l.f_maxIntensity = 1f;
			l.f_minIntensity = 0.4f;
		});

		// The balance panel lists the fighters in play: it holds the stage's own list of the players' fighters
		// (nothing in the game fills it; under tuning they are dragged in as they spawn).
		Add<Balanceamento>(Obj("Balanceamento"), b => b.list_balancePlayers = stage.GetCurrentPlayerList());

		// the debug mover: Keypad1 starts and stops it
		Add<Test>(Sprite("DebugMover", null, "debug_mover", 1f, -3f, 0f).gameObject, t => { t.go = t.gameObject; t.velocity = 1f; });
	}
}
