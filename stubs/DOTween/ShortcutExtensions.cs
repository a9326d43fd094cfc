// Stand-in for the DOTween library (DG.Tweening): the shortcut extension methods on Transform, Component and
// UnityEngine.UI.Image that the game calls. Each makes a tween whose target is the object it was called on.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// World position. With snapping the values are rounded to whole numbers.
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return VectorTween(target, duration, () => target.position, v => target.position = snapping ? Round(v) : v, endValue);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return FloatTween(target, duration, () => target.position.x, x =>
			{
				Vector3 p = target.position;
				p.x = x;
				target.position = p;
			}, endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return VectorTween(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return FloatTween(target, duration, () => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				p.x = x;
				target.localPosition = p;
			}, endValue);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return FloatTween(target, duration, () => target.localPosition.y, y =>
			{
				Vector3 p = target.localPosition;
				p.y = y;
				target.localPosition = p;
			}, endValue);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return VectorTween(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		}

		// Local Euler angles. Fast takes the shortest way on each axis; FastBeyond360 turns by the full difference.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Tweener t = new Tweener();
			t.target = target;
			t.duration = duration;
			t.startup = relative =>
			{
				Vector3 start = target.localEulerAngles;
				Vector3 end = relative ? start + endValue : endValue;
				if (mode == RotateMode.Fast)
					end = new Vector3(start.x + ShortestTurn(start.x, end.x), start.y + ShortestTurn(start.y, end.y),
						start.z + ShortestTurn(start.z, end.z));
				return p => target.localEulerAngles = start + (end - start) * p;
			};
			return TweenManager.Add(t);
		}

		// Fades the image's alpha.
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			Tweener t = new Tweener();
			t.target = target;
			t.duration = duration;
			t.startup = relative => DOTween.AlphaSetter(() => target.color, c => target.color = c, endValue, relative);
			return TweenManager.Add(t);
		}

		// Kills (without completing) every tween made on this target; returns how many were killed.
		public static int DOKill(this Component target)
		{
			int killed = 0;
			foreach (Tween tween in new System.Collections.Generic.List<Tween>(TweenManager.Running))
			{
				if (tween.IsAlive && ReferenceEquals(tween.target, target))
				{
					TweenManager.Kill(tween);
					killed++;
				}
			}
			return killed;
		}

		static Tweener VectorTween(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
		{
			Tweener t = new Tweener();
			t.target = target;
			t.duration = duration;
			t.startup = relative =>
			{
				Vector3 start = getter();
				Vector3 end = relative ? start + endValue : endValue;
				return p => setter(start + (end - start) * p);
			};
			return TweenManager.Add(t);
		}

		internal static Tweener FloatTween(object target, float duration, Func<float> getter, Action<float> setter, float endValue)
		{
			Tweener t = new Tweener();
			t.target = target;
			t.duration = duration;
			t.startup = relative =>
			{
				float start = getter();
				float end = relative ? start + endValue : endValue;
				return p => setter(start + (end - start) * p);
			};
			return TweenManager.Add(t);
		}

		static Vector3 Round(Vector3 v)
		{
			return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
		}

		// The signed turn in (-180, 180] that takes angle "from" to angle "to".
		static float ShortestTurn(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d <= -180f) d += 360f;
			return d;
		}
	}
}
