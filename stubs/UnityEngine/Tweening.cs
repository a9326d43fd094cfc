// Not a Unity class: the tween core that the DOTween and LeanTween stand-ins share. A tween waits its delay, then reads
// its start value and moves its value in a straight line to the end value, leg after leg (every other leg backwards
// when it goes back and forth), and calls its completion action once, in the frame it reaches the end. A TweenRunner
// keeps one library's tweens and moves them on once per frame from Engine.Tick (scaled time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class TweenCore
	{
		// The object the tween was made on (a Transform, a GameObject, an Image...); null for a getter and setter.
		internal object target;
		internal float duration;
		internal float delay;
		// Number of legs to play (0 or 1: one; -1: forever).
		internal int loops;
		// Every other leg runs backwards.
		internal bool yoyo;
		// The end value is added to the start value (read when the tween starts).
		internal bool relative;
		internal Action onComplete;

		// Called when the tween starts (after its delay): reads the start value and returns the function that sets the
		// value for a position from 0 (start) to 1 (end).
		internal Func<Action<float>> startup;
		Action<float> setPosition;
		float elapsed;

		// Sums of frame steps are not exact in float: a tween ends in the frame that reaches its duration within this.
		const float TimeTolerance = 0.0001f;

		internal bool complete;
		internal bool killed;

		internal bool IsAlive { get { return !complete && !killed; } }

		// How far along from start to end the value is at position p (linear; LeanTween's punch goes out and back).
		internal virtual float Shape(float p)
		{
			return p;
		}

		// Moves the tween on by dt seconds; sets complete (and calls onComplete) when it reaches its end.
		internal void Advance(float dt)
		{
			elapsed += dt;
			if (elapsed < delay - TimeTolerance)
				return;
			if (setPosition == null)
				setPosition = startup();

			int legs = loops == 0 ? 1 : loops;
			float time = Math.Max(0f, elapsed - delay);
			if (legs > 0 && (duration <= 0f || time >= duration * legs - TimeTolerance))
			{
				bool endsAtStart = yoyo && legs % 2 == 0;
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

			int leg = (int)(time / duration);
			float position = (time - leg * duration) / duration;
			if (yoyo && leg % 2 == 1)
				position = 1f - position;
			setPosition(position);
		}

		// The signed turn in (-180, 180] that takes angle "from" to angle "to".
		internal static float ShortestTurn(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d <= -180f) d += 360f;
			return d;
		}

		// The end angles reached from "from" by turning each axis the shortest way to "to".
		internal static Vector3 ShortestEnd(Vector3 from, Vector3 to)
		{
			return new Vector3(from.x + ShortestTurn(from.x, to.x), from.y + ShortestTurn(from.y, to.y),
				from.z + ShortestTurn(from.z, to.z));
		}
	}

	// One library's running tweens.
	internal sealed class TweenRunner<T> where T : TweenCore, new()
	{
		readonly List<T> tweens = new List<T>();
		readonly Action<Exception> onError;
		bool hooked;

		// onError reports a tween that failed (it is killed).
		internal TweenRunner(Action<Exception> onError)
		{
			this.onError = onError;
		}

		internal void Hook()
		{
			if (hooked)
				return;
			hooked = true;
			Engine.Tick += Update;
			Engine.Resetting += Reset;
		}

		internal T New(object target, float duration)
		{
			Hook();
			T t = new T();
			t.target = target;
			t.duration = duration;
			tweens.Add(t);
			return t;
		}

		internal T Vector(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
		{
			T t = New(target, duration);
			t.startup = () =>
			{
				Vector3 start = getter();
				Vector3 end = t.relative ? start + endValue : endValue;
				return p => setter(start + (end - start) * t.Shape(p));
			};
			return t;
		}

		// A float runs as the x of a vector (the same arithmetic).
		internal T Float(object target, float duration, Func<float> getter, Action<float> setter, float endValue)
		{
			return Vector(target, duration, () => new Vector3(getter(), 0f, 0f), v => setter(v.x), new Vector3(endValue, 0f, 0f));
		}

		// True while a tween that matches is alive (waiting for its delay included).
		internal bool Any(Predicate<T> which)
		{
			return tweens.Exists(t => t.IsAlive && which(t));
		}

		// Kills (without completing) the tweens that match; returns how many of them were alive.
		internal int Kill(Predicate<T> which)
		{
			int alive = 0;
			foreach (T t in tweens.ToArray())
			{
				if (!which(t))
					continue;
				if (t.IsAlive)
					alive++;
				t.killed = true;
				tweens.Remove(t);
			}
			return alive;
		}

		void Update()
		{
			float dt = Time.deltaTime;
			// Tweens made or killed by a callback during this update are seen from the next frame on.
			foreach (T t in tweens.ToArray())
			{
				if (!t.IsAlive)
					continue;
				// A tween whose target was destroyed just ends, as in both libraries.
				Object unityObject = t.target as Object;
				if (!ReferenceEquals(unityObject, null) && unityObject == null)
				{
					t.killed = true;
					continue;
				}
				try
				{
					t.Advance(dt);
				}
				catch (Exception e)
				{
					t.killed = true;
					onError(e);
				}
			}
			tweens.RemoveAll(t => !t.IsAlive);
		}

		void Reset()
		{
			Kill(t => true);
		}
	}
}
