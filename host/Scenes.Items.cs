// The stage's crates and pickups. Placeholder art: every crate pose carries the "item_body" box its
// ItemContainer sizes its body by, and each pickup's sprite carries the box its ItemCollect is taken by.
using System;
using UnityEngine;
using Wrap = tk2dSpriteAnimationClip.WrapMode;
using Kind = ItemCollect.ITEM_TYPE;

public static partial class Scenes
{
	/// <summary>One crate in Wave1's area (points), one past the barrel on the low lane and one in Wave2's area (food).</summary>
	static void Items(StageController stage)
	{
		Crate("Crate_1", 3.2f, -1.6f, Kind.POINTS);
		Crate("Crate_2", 7.5f, -2.6f, Kind.FOOD);
		Crate("Crate_3", 17f, -1.4f, Kind.FOOD);
	}

	/// <summary>
	/// A crate standing on the ground lane: damage states "intact", "cracked", "damaged" (so it breaks on the third
	/// hit), a "break" clip after which it goes, a shadow that fades meanwhile, and its pickup hidden inside.
	/// </summary>
	static ItemContainer Crate(string name, float x, float y, Kind kind)
	{
		tk2dSpriteCollectionData art = Collection("crate_intact", "crate_cracked", "crate_damaged", "crate_break_0", "crate_break_1", "crate_break_2");
		foreach (tk2dSpriteDefinition d in art.spriteDefinitions) d.customColliders = new[] { Box("item_body", 0f, 0.35f, 0.7f, 0.7f) };
		Func<string, float, int[], tk2dSpriteAnimationClip> clip = (n, fps, ids) => new tk2dSpriteAnimationClip
		{
			name = n, fps = fps, wrapMode = Wrap.Once,
			frames = Array.ConvertAll(ids, i => new tk2dSpriteAnimationFrame { spriteCollection = art, spriteId = i }),
		};
		GameObject go = Obj(name, null, x, y);
		Add<tk2dSprite>(go, s => { s.Collection = art; s.SetSprite(0); });
		tk2dSpriteAnimator anim = Add<tk2dSpriteAnimator>(go, a => a.Library = new tk2dSpriteAnimation
		{
			clips = new[] { clip("intact", 1f, new[] { 0 }), clip("cracked", 1f, new[] { 1 }), clip("damaged", 1f, new[] { 2 }), clip("break", 6f, new[] { 3, 4, 5 }) },
		});
		return Add<ItemContainer>(go, c =>
		{
			c.sprAnim_animator = anim;
			c.collider_body = go.AddComponent<BoxCollider>();
			c.list_brokenStates.AddRange(new[] { "intact", "cracked", "damaged" });
			c.str_brokenAnimation = "break";
			c.spr_shadow = Sprite(name + "_Shadow", go.transform, "shadow", 0.6f);
			c.f_timeToHideShadow = 0.4f;
			c.item_dropItem = Pickup(name + "_Item", go.transform, kind);
		});
	}

	/// <summary>
	/// A pickup: food gives 30 life, points 500. It lies 8 s, then blinks (0.1 s a blink, 3 s) and goes.
	/// </summary>
	static ItemCollect Pickup(string name, Transform crate, Kind kind)
	{
		GameObject go = Obj(name, crate);
		tk2dSprite s = Sprite(name + "_Sprite", go.transform, kind == Kind.FOOD ? "food" : "points");
		s.CurrentSprite.customColliders = new[] { Box("item", 0f, 0.1f, 0.6f, 0.3f) };
		return Add<ItemCollect>(go, i =>
		{
			i.enum_itemType = kind;
			i.collider_box = go.AddComponent<BoxCollider>();
			i.spr_sprite = s;
			i.f_vitality = 30f;
			i.i_points = 500;
			i.f_startBlinkAtTime = 8f;
			i.f_timeToKill = 3f;
			i.f_blinkTime = 0.1f;
		});
	}
}
