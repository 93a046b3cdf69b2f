// Stand-in for the iTween add-on: written from the game's callers, not the add-on's source.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One running tween, kept as a component on the tweened object and stepped by Time.deltaTime in
/// its Update. The static methods are what the game calls.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutBounce }

	enum Kind { Move, Scale, Shake }

	Kind kind;
	Dictionary<string, object> args;   // keys without case
	bool configured, running, stopped, paused;
	float duration, delay, elapsed;
	EaseType ease = EaseType.linear;
	bool isLocal;
	Vector3 from, to;
	static readonly System.Random shakeRandom = new System.Random(7);

	// ---- what the game calls ----
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Kind.Move, new Hashtable { { "position", position }, { "time", time } });
	}
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.Shake, args); }

	/// <summary>Stops every tween on the object at once: none of them moves or completes again.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
	}
	public static void Pause(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.paused = true;
	}
	public static void Resume(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.paused = false;
	}

	// ---- setup ----
	static void Launch(GameObject target, Kind kind, Hashtable table)
	{
		if (target == null) return;
		var a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		if (table != null) foreach (DictionaryEntry e in table) a[e.Key.ToString()] = e.Value;
		// A newer tween of the same kind on the same object wins over the older ones.
		foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind) old.Kill();
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.isLocal = a.TryGetValue("islocal", out object l) && Convert.ToBoolean(l);
		t.delay = Num(a, "delay", 0f);
		if (a.TryGetValue("easetype", out object e2)) t.ease = e2 is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), e2.ToString(), true);
		t.configured = true;
	}

	static float Num(Dictionary<string, object> a, string key, float fallback)
	{
		return a.TryGetValue(key, out object v) && v != null ? Convert.ToSingle(v) : fallback;
	}

	void Kill()
	{
		if (stopped) return;
		stopped = true;
		Destroy(this);
	}

	Vector3 Current
	{
		get
		{
			if (kind == Kind.Scale) return transform.localScale;
			return isLocal ? transform.localPosition : transform.position;
		}
		set
		{
			if (kind == Kind.Scale) transform.localScale = value;
			else if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	/// <summary>Takes the start value once the delay is over, and the goal from the arguments.</summary>
	void Begin()
	{
		running = true;
		from = Current;
		if (kind == Kind.Shake)
		{
			to = args.TryGetValue("amount", out object am) ? (Vector3)am : Vector3.zero;
		}
		else
		{
			string key = kind == Kind.Move ? "position" : "scale";
			to = from;
			if (args.TryGetValue(key, out object v))
				to = v is Transform tr ? (kind == Kind.Scale ? tr.localScale : isLocal ? tr.localPosition : tr.position) : (Vector3)v;
			if (args.ContainsKey("x")) to.x = Num(args, "x", 0f);
			if (args.ContainsKey("y")) to.y = Num(args, "y", 0f);
			if (args.ContainsKey("z")) to.z = Num(args, "z", 0f);
		}
		if (args.ContainsKey("speed"))
		{
			float distance = kind == Kind.Shake ? to.magnitude : Vector3.Distance(from, to);
			float speed = Num(args, "speed", 0f);
			duration = speed > 0f ? distance / speed : 0f;
		}
		else duration = Num(args, "time", 1f);
	}

	void Update()
	{
		if (stopped) return;
		if (!configured) { Kill(); return; }   // e.g. a copy made by Instantiate
		if (paused) return;
		elapsed += Time.deltaTime;
		if (!running)
		{
			if (elapsed + 1e-5f < delay) return;
			elapsed -= delay;
			Begin();
		}
		if (elapsed + 1e-5f >= duration) { Complete(); return; }
		float t = elapsed / duration;
		if (kind == Kind.Shake)
		{
			float left = 1f - t;
			Current = from + new Vector3(to.x * Rand() * left, to.y * Rand() * left, to.z * Rand() * left);
		}
		else
		{
			float k = Ease(ease, t);
			Current = from + (to - from) * k;   // not clamped: the ease may overshoot
		}
	}

	static float Rand() { return (float)(shakeRandom.NextDouble() * 2.0 - 1.0); }

	void Complete()
	{
		Current = kind == Kind.Shake ? from : to;
		Kill();
		if (!args.TryGetValue("oncomplete", out object method) || method == null) return;
		GameObject target = args.TryGetValue("oncompletetarget", out object tg) && tg is GameObject g ? g : gameObject;
		if (target == null) return;
		if (args.TryGetValue("oncompleteparams", out object p)) target.SendMessage(method.ToString(), p);
		else target.SendMessage(method.ToString());
	}

	static float Ease(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
			case EaseType.easeOutBounce:
				const float n = 7.5625f, d = 2.75f;
				if (t < 1f / d) return n * t * t;
				if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
				if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
				t -= 2.625f / d; return n * t * t + 0.984375f;
			default: return t;
		}
	}
}
