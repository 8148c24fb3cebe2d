// Stands in for 2D Toolkit (tk2d): tk2dSpriteAnimator, tk2dSpriteAnimation (a library of clips),
// tk2dSpriteAnimationClip and tk2dSpriteAnimationFrame. The art is blank, so clips are placeholders:
// - A library holds four placeholder clips "Clip0".."Clip3" (clip 0 the default), and a name the code asks for
//   (GetClipByName, GetClipIdByName, Play(name)) is added to it as a placeholder clip, so every name has a clip.
// - A placeholder clip has 4 frames at 30 fps. Looping rule, from how the game uses its clips: a clip loops when
//   its name holds (same case) "Stand", "Walk", "Dance", "Talk", "Fight", "Dead", "Loop" or "Sleep" (poses the game
//   relaunches and never waits on: Stand, Walk, Walk2, SpecialWalk, Dance, Talk, Fight, PickedLoop, the panda's
//   Sleeping, and Dead, which SignController keeps from restarting while it plays); a looping clip has no event.
//   Every other clip (attacks, Dying, GetUp, Arrest, the traps' default clips ...) plays once, its frame 1 carries
//   an event (eventInt 0), and it completes after its last frame.
// The animator plays its default clip when it starts (unless the code played a clip already), as the art's
// animators play automatically. It advances in Update by Time.deltaTime * ClipFps, fires AnimationEventTriggered
// when it enters an event frame, and at the end of a clip that plays once stops on the last frame and fires
// AnimationCompleted. Play restarts the clip.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public bool triggerEvent;
	public int eventInt;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once
	}

	private static readonly string[] LoopingNames = { "Stand", "Walk", "Dance", "Talk", "Fight", "Dead", "Loop", "Sleep" };

	public string name;
	public float fps = 30f;
	public WrapMode wrapMode;
	public tk2dSpriteAnimationFrame[] frames;

	public tk2dSpriteAnimationClip(string name)
	{
		this.name = name;
		wrapMode = Array.Exists(LoopingNames, n => name.IndexOf(n, StringComparison.Ordinal) >= 0) ? WrapMode.Loop : WrapMode.Once;
		frames = new tk2dSpriteAnimationFrame[4];
		for (var i = 0; i < frames.Length; i++)
		{
			frames[i] = new tk2dSpriteAnimationFrame { triggerEvent = i == 1 && wrapMode == WrapMode.Once };
		}
	}

	public tk2dSpriteAnimationFrame GetFrame(int frame)
	{
		return frames[frame];
	}
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips =
	{
		new tk2dSpriteAnimationClip("Clip0"), new tk2dSpriteAnimationClip("Clip1"),
		new tk2dSpriteAnimationClip("Clip2"), new tk2dSpriteAnimationClip("Clip3")
	};

	public int GetClipIdByName(string name)
	{
		var id = Array.FindIndex(clips, c => c.name == name);
		if (id < 0)
		{
			var list = new List<tk2dSpriteAnimationClip>(clips) { new tk2dSpriteAnimationClip(name) };
			clips = list.ToArray();
			id = clips.Length - 1;
		}
		return id;
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		var id = GetClipIdByName(name);
		return clips[id];
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	private tk2dSpriteAnimation _library;
	private tk2dSpriteAnimationClip _currentClip;
	private bool _playing;
	private float _clipTime;
	private int _frame;
	private int _plays;

	public int DefaultClipId;
	public float ClipFps;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public tk2dSpriteAnimation Library
	{
		get { return _library ?? (_library = new tk2dSpriteAnimation()); }
		set { _library = value; }
	}

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return _currentClip; }
	}

	public bool Playing
	{
		get { return _playing; }
	}

	public tk2dBaseSprite Sprite
	{
		get { return GetComponent<tk2dBaseSprite>(); }
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return Library.GetClipByName(name);
	}

	public int GetClipIdByName(string name)
	{
		return Library.GetClipIdByName(name);
	}

	public bool IsPlaying(string name)
	{
		return _playing && _currentClip != null && _currentClip.name == name;
	}

	public void Play()
	{
		Play(Library.clips[DefaultClipId]);
	}

	public void Play(string name)
	{
		Play(GetClipByName(name));
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		_currentClip = clip;
		ClipFps = clip.fps;
		_clipTime = 0;
		_frame = 0;
		_playing = true;
		_plays++;
	}

	public void Stop()
	{
		_playing = false;
		_plays++;
	}

	public void StopAndResetFrame()
	{
		Stop();
		_clipTime = 0;
		_frame = 0;
	}

	private void Start()
	{
		if (_currentClip == null)
		{
			Play();
		}
	}

	private void Update()
	{
		if (!_playing)
		{
			return;
		}
		var clip = _currentClip;
		var plays = _plays;
		var count = clip.frames.Length;
		_clipTime += Time.deltaTime * ClipFps;
		while (_frame < (int)_clipTime)
		{
			_frame++;
			if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && _frame >= count)
			{
				_frame = count - 1;
				_playing = false;
				AnimationCompleted?.Invoke(this, clip);
				return;
			}
			var index = _frame % count;
			if (clip.frames[index].triggerEvent)
			{
				AnimationEventTriggered?.Invoke(this, clip, index);
				if (plays != _plays)
				{
					return;
				}
			}
		}
	}
}
