// Stand-in for the DOTween library (DG.Tweening): the tween objects, their settings and the enums the game names.
// A tween runs on the engine's frames (see UnityEngine.TweenCore): it waits its delay, then reads its start value and
// moves its value in a straight line (every ease is linear here) to the end value, loop after loop, and calls
// OnComplete once in the frame it reaches the end.
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InCirc,
		OutCirc,
		OutSine,
		InOutSine
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum RotateMode
	{
		// Takes the shortest way to the end angles.
		Fast,
		// Turns by the full difference, so 360 degrees is a whole turn.
		FastBeyond360
	}

	// The tween core (delay, loops, relative end values, OnComplete) is UnityEngine.TweenCore.
	public class Tween : UnityEngine.TweenCore
	{
		// Recorded only: every ease runs as a linear curve.
		internal Ease ease;
	}

	// A tween of one value (what the shortcuts and DOTween.To return).
	public class Tweener : Tween
	{
	}

	// The chained settings (SetEase, SetDelay, ...), as extension methods returning the same tween.
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = Math.Max(0f, delay);
			return t;
		}

		// loops: the number of times to play (-1: forever).
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops < 0 ? -1 : Math.Max(1, loops);
			t.yoyo = loopType == LoopType.Yoyo;
			return t;
		}

		// The end value is added to the start value (read when the tween starts).
		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.relative = true;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action != null ? new Action(action) : null;
			return t;
		}
	}
}
