// Stand-in for the DOTween library (DG.Tweening): the static DOTween class (generic tweens, IsTweening, KillAll)
// and the manager that runs every tween on the engine's frames.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	// Keeps the running tweens and moves them on once per frame from UnityEngine.Engine.Tick (scaled time).
	internal static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		internal static IEnumerable<Tween> Running { get { return tweens; } }

		internal static T Add<T>(T tween) where T : Tween
		{
			if (!hooked)
			{
				hooked = true;
				Engine.Tick += Update;
				Engine.Resetting += Reset;
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Kill(Tween tween)
		{
			tween.killed = true;
			tweens.Remove(tween);
		}

		static void Update()
		{
			float dt = Time.deltaTime;
			// Tweens made or killed by a callback during this update are seen from the next frame on.
			List<Tween> running = new List<Tween>(tweens);
			foreach (Tween tween in running)
			{
				if (!tween.IsAlive)
					continue;
				// As DOTween's safe mode does, a tween whose target was destroyed (or whose getter/setter fails)
				// is killed quietly.
				if (tween.TargetDestroyed)
				{
					tween.killed = true;
					continue;
				}
				try
				{
					tween.Advance(dt);
				}
				catch (Exception e)
				{
					tween.killed = true;
					Debug.LogWarning("DOTween: a tween was killed by an error in it: " + e);
				}
			}
			tweens.RemoveAll(t => !t.IsAlive);
		}

		static void Reset()
		{
			foreach (Tween tween in tweens)
				tween.killed = true;
			tweens.Clear();
		}
	}
}

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return ShortcutExtensions.FloatTween(null, duration, () => getter(), v => setter(v), endValue);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			Tweener t = new Tweener();
			t.duration = duration;
			t.startup = relative =>
			{
				Color start = getter();
				Color end = relative
					? new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a)
					: endValue;
				return p => setter(Color.Lerp(start, end, p));
			};
			return TweenManager.Add(t);
		}

		// Tweens only the alpha of a colour; its other channels are left as they are at each step.
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			Tweener t = new Tweener();
			t.duration = duration;
			t.startup = relative => AlphaSetter(getter, setter, endValue, relative);
			return TweenManager.Add(t);
		}

		// True while a tween made on this target is alive (waiting for its delay included); false once it completed
		// or was killed.
		public static bool IsTweening(object target)
		{
			foreach (Tween tween in TweenManager.Running)
				if (tween.IsAlive && tween.target != null && ReferenceEquals(tween.target, target))
					return true;
			return false;
		}

		// Kills every tween without completing it; returns how many were killed.
		public static int KillAll()
		{
			int killed = 0;
			foreach (Tween tween in new List<Tween>(TweenManager.Running))
			{
				if (tween.IsAlive)
					killed++;
				TweenManager.Kill(tween);
			}
			return killed;
		}

		internal static Action<float> AlphaSetter(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, bool relative)
		{
			float start = getter().a;
			float end = relative ? start + endValue : endValue;
			return p =>
			{
				Color c = getter();
				c.a = start + (end - start) * p;
				setter(c);
			};
		}
	}
}
