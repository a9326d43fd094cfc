// Stand-in for the DOTween library (DG.Tweening): the tween objects, their settings and the enums the game names.
// A tween runs on the engine's frames (see TweenManager): it waits its delay, then reads its start value and moves
// its value in a straight line (every ease is linear here) to the end value, loop after loop, and calls OnComplete
// once in the frame it reaches the end.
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

	public class Tween
	{
		// The object the tween was made on (a Transform, an Image...); null for DOTween.To.
		internal object target;
		internal float duration;
		internal float delay;
		// Number of loops; -1 loops forever.
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool isRelative;
		// Recorded only: every ease runs as a linear curve.
		internal Ease ease;
		internal TweenCallback onComplete;

		// Called when the tween starts (after its delay): reads the start value and returns the function that sets
		// the value for a position from 0 (start) to 1 (end). Its argument says whether the end value is relative.
		internal Func<bool, Action<float>> startup;
		Action<float> setPosition;
		float elapsed;

		// Sums of frame steps are not exact in float: a tween ends in the frame that reaches its duration within this.
		const float TimeTolerance = 0.0001f;

		internal bool complete;
		internal bool killed;

		internal bool IsAlive { get { return !complete && !killed; } }

		// True when the tween's target is an engine object that has been destroyed.
		internal bool TargetDestroyed
		{
			get
			{
				UnityEngine.Object unityObject = target as UnityEngine.Object;
				return !ReferenceEquals(unityObject, null) && unityObject == null;
			}
		}

		// Moves the tween on by dt seconds; sets complete (and calls OnComplete) when it reaches its end.
		internal void Advance(float dt)
		{
			elapsed += dt;
			if (elapsed < delay - TimeTolerance)
				return;
			if (setPosition == null)
				setPosition = startup(isRelative);

			float time = Math.Max(0f, elapsed - delay);
			if (loops >= 0 && (duration <= 0f || time >= duration * loops - TimeTolerance))
			{
				bool endsAtStart = loopType == LoopType.Yoyo && loops % 2 == 0 && loops > 0;
				setPosition(endsAtStart ? 0f : 1f);
				complete = true;
				if (onComplete != null)
					onComplete();
				return;
			}
			if (duration <= 0f)
			{
				setPosition(1f);
				return;
			}

			int loop = (int)(time / duration);
			float position = (time - loop * duration) / duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				position = 1f - position;
			setPosition(position);
		}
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
			t.loopType = loopType;
			return t;
		}

		// The end value is added to the start value (read when the tween starts).
		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.isRelative = true;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
