// Stand-in for the 2D Toolkit add-on (tk2d): written from the game's callers, not the add-on's source.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public bool triggerEvent;
	public string eventInfo = "";
	public float eventFloat;
	public int eventInt;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, Single }
	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame(int i) { return frames[i]; }
}

// An asset: referenced, not copied, by Instantiate.
public class tk2dSpriteAnimation : UnityEngine.Object
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public int GetClipIdByName(string name)
	{
		if (clips != null)
			for (int i = 0; i < clips.Length; i++)
				if (clips[i] != null && clips[i].name == name) return i;
		return -1;
	}
	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		int i = GetClipIdByName(name);
		return i < 0 ? null : clips[i];
	}
}

// Steps the current clip in Update at the clip's fps (scaled time) and shows each frame on the
// tk2dBaseSprite of its object. Play always starts the clip from frame 0 (the callers guard against
// restarting one that runs); frame 0's event is raised on the next step, so a handler added right
// after Play sees it. A finished Once clip keeps its last frame shown, reports CurrentFrame ==
// frames.Length, is no longer Playing and raises AnimationCompleted. CurrentFrame is -1 before any clip.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;
	public bool playAutomatically;

	[NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	[NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	[NonSerialized] tk2dSpriteAnimationClip clip;
	[NonSerialized] int frame = -1, step;
	[NonSerialized] double clipTime;
	[NonSerialized] bool playing, paused, firstPending;
	[NonSerialized] int generation;

	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }
	public tk2dSpriteAnimationClip CurrentClip { get { return clip; } }
	public int CurrentFrame { get { return frame; } }
	public bool Playing { get { return playing; } }
	public bool Paused { get { return paused; } set { paused = value; } }
	public tk2dSpriteAnimationClip DefaultClip
	{
		get { return Library != null && Library.clips != null && DefaultClipId >= 0 && DefaultClipId < Library.clips.Length ? Library.clips[DefaultClipId] : null; }
	}

	public tk2dSpriteAnimationClip GetClipByName(string name) { return Library == null ? null : Library.GetClipByName(name); }
	public int GetClipIdByName(string name) { return Library == null ? -1 : Library.GetClipIdByName(name); }

	public bool IsPlaying(string name) { return playing && clip != null && clip.name == name; }
	public bool IsPlaying(tk2dSpriteAnimationClip c) { return playing && c != null && clip == c; }

	void Start() { if (playAutomatically && clip == null) Play(DefaultClip); }

	public void Play() { Play(clip ?? DefaultClip); }
	public void Play(string name) { Play(GetClipByName(name)); }
	public void Play(tk2dSpriteAnimationClip c)
	{
		if (c == null) return;
		generation++;
		clip = c;
		step = 0;
		clipTime = 0;
		playing = true;
		paused = false;
		firstPending = true;
		frame = c.frames == null || c.frames.Length == 0 ? -1 : 0;
		if (frame == 0) Show(0);
	}
	public void Stop() { generation++; playing = false; firstPending = false; }
	public void Pause() { paused = true; }
	public void Resume() { paused = false; }

	void Update()
	{
		if (!playing || paused || clip == null) return;
		tk2dSpriteAnimationClip c = clip;
		int gen = generation;
		int n = c.frames == null ? 0 : c.frames.Length;
		if (firstPending)
		{
			firstPending = false;
			if (n > 0 && !Raise(c, 0, gen)) return;
		}
		if (n == 0) { Finish(c); return; }
		if (c.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single || c.fps <= 0f) return;
		clipTime += Time.deltaTime * c.fps;
		int target = (int)Math.Floor(clipTime + 1e-4);
		while (step < target)
		{
			step++;
			int i = IndexOf(c, step, n);
			if (i < 0) { Finish(c); return; }
			frame = i;
			Show(i);
			if (!Raise(c, i, gen)) return;
		}
	}

	static int IndexOf(tk2dSpriteAnimationClip c, int k, int n)
	{
		switch (c.wrapMode)
		{
			case tk2dSpriteAnimationClip.WrapMode.Once: return k < n ? k : -1;
			case tk2dSpriteAnimationClip.WrapMode.LoopSection:
				int start = Mathf.Clamp(c.loopStart, 0, n - 1);
				return k < n ? k : start + (k - start) % (n - start);
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
				if (n == 1) return 0;
				int m = k % (2 * n - 2);
				return m < n ? m : 2 * n - 2 - m;
			default: return k % n;
		}
	}

	void Show(int i)
	{
		tk2dSpriteAnimationFrame f = clip.frames[i];
		tk2dBaseSprite s = Sprite;
		if (f == null || s == null) return;
		if (f.spriteCollection != null) s.Collection = f.spriteCollection;
		s.spriteId = f.spriteId;
	}

	// Raises the frame's event; false when a handler changed what plays (Play, Stop or Pause).
	bool Raise(tk2dSpriteAnimationClip c, int i, int gen)
	{
		tk2dSpriteAnimationFrame f = c.frames[i];
		if (f == null || !f.triggerEvent) return true;
		Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> handlers = AnimationEventTriggered;
		if (handlers != null) handlers(this, c, i);
		return gen == generation && !paused;
	}

	void Finish(tk2dSpriteAnimationClip c)
	{
		generation++;
		playing = false;
		frame = c.frames == null ? 0 : c.frames.Length;
		Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> handlers = AnimationCompleted;
		if (handlers != null) handlers(this, c);
	}
}
