// Stand-in for the third-party LeanTween library (LeanTween, LeanTweenType, LTDescr): only what the guild module calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens advanced once per frame by PlayerLoop.RunFrame, by Time.deltaTime.
/// </summary>
public static class LeanTween
{
	private static readonly List<LTDescr> _tweens = new List<LTDescr>();

	internal static bool IsTweening
	{
		get { return _tweens.Count > 0; }
	}

	/// <summary>
	/// From the next frame on, calls callOnUpdate each frame with a value going from from to to
	/// over time seconds, ending with exactly to. The tween ends early if gameObject is
	/// destroyed.
	/// </summary>
	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		var tween = new LTDescr(gameObject, callOnUpdate, from, to, time);
		_tweens.Add(tween);
		return tween;
	}

	internal static void Advance()
	{
		foreach (LTDescr tween in _tweens.ToArray())
		{
			bool running = false;
			PlayerLoop.Guard(() => running = tween.Advance(Time.deltaTime));
			if (!running)
			{
				_tweens.Remove(tween);
			}
		}
	}
}

public enum LeanTweenType
{
	linear,
	easeSpring
}

/// <summary>
/// One running tween.
/// </summary>
public class LTDescr
{
	private readonly GameObject _gameObject;
	private readonly Action<float> _callOnUpdate;
	private readonly float _from;
	private readonly float _to;
	private readonly float _duration;
	private float _elapsed;
	private LeanTweenType _ease = LeanTweenType.linear;

	internal LTDescr(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float duration)
	{
		_gameObject = gameObject;
		_callOnUpdate = callOnUpdate;
		_from = from;
		_to = to;
		_duration = duration;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		_ease = easeType;
		return this;
	}

	/// <summary>
	/// Moves the tween on and reports whether it is still running.
	/// </summary>
	internal bool Advance(float deltaTime)
	{
		if (_gameObject.IsDestroyed)
		{
			return false;
		}
		_elapsed += deltaTime;
		float progress = _duration > 0f ? Math.Min(1f, _elapsed / _duration) : 1f;
		_callOnUpdate(progress < 1f ? _from + (_to - _from) * Ease(progress) : _to);
		return progress < 1f;
	}

	/// <summary>
	/// easeSpring overshoots the target and settles back onto it in a few damped swings.
	/// </summary>
	private float Ease(float progress)
	{
		if (_ease == LeanTweenType.easeSpring)
		{
			return (float)(1 - Math.Cos(progress * Math.PI * 2.5) * Math.Pow(1 - progress, 2));
		}
		return progress;
	}
}
