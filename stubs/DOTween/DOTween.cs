// Stand-in for the DOTween library (DG.Tweening): the static DOTween class (generic tweens, IsTweening, KillAll)
// and its list of tweens, run on the engine's frames (UnityEngine.TweenRunner).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public static class DOTween
	{
		// As DOTween's safe mode does, a tween whose target was destroyed (or whose getter/setter fails) is killed quietly.
		internal static readonly TweenRunner<Tweener> Tweens =
			new TweenRunner<Tweener>(e => Debug.LogWarning("DOTween: a tween was killed by an error in it: " + e));

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweens.Float(null, duration, () => getter(), v => setter(v), endValue);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			Tweener t = Tweens.New(null, duration);
			t.startup = () =>
			{
				Color start = getter();
				Color end = t.relative
					? new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a)
					: endValue;
				return p => setter(Color.Lerp(start, end, p));
			};
			return t;
		}

		// Tweens only the alpha of a colour; its other channels are left as they are at each step.
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			Tweener t = Tweens.New(null, duration);
			t.startup = () => AlphaSetter(getter, setter, endValue, t.relative);
			return t;
		}

		// True while a tween made on this target is alive (waiting for its delay included); false once it completed
		// or was killed.
		public static bool IsTweening(object target)
		{
			return Tweens.Any(t => t.target != null && ReferenceEquals(t.target, target));
		}

		// Kills every tween without completing it; returns how many were killed.
		public static int KillAll()
		{
			return Tweens.Kill(t => true);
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
