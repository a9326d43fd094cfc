// Stand-in for the DOTween library (DG.Tweening): the shortcut extension methods on Transform, Component and
// UnityEngine.UI.Image that the game calls. Each makes a tween whose target is the object it was called on.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// World position. With snapping the values are rounded to whole numbers.
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Tweens.Vector(target, duration, () => target.position, v => target.position = snapping ? Round(v) : v, endValue);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.Tweens.Float(target, duration, () => target.position.x, x =>
			{
				Vector3 p = target.position;
				p.x = x;
				target.position = p;
			}, endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Tweens.Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.Tweens.Float(target, duration, () => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				p.x = x;
				target.localPosition = p;
			}, endValue);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.Tweens.Float(target, duration, () => target.localPosition.y, y =>
			{
				Vector3 p = target.localPosition;
				p.y = y;
				target.localPosition = p;
			}, endValue);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Tweens.Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		}

		// Local Euler angles. Fast takes the shortest way on each axis; FastBeyond360 turns by the full difference.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Tweener t = DOTween.Tweens.New(target, duration);
			t.startup = () =>
			{
				Vector3 start = target.localEulerAngles;
				Vector3 end = t.relative ? start + endValue : endValue;
				if (mode == RotateMode.Fast)
					end = TweenCore.ShortestEnd(start, end);
				return p => target.localEulerAngles = start + (end - start) * p;
			};
			return t;
		}

		// Fades the image's alpha.
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			Tweener t = DOTween.Tweens.New(target, duration);
			t.startup = () => DOTween.AlphaSetter(() => target.color, c => target.color = c, endValue, t.relative);
			return t;
		}

		// Kills (without completing) every tween made on this target; returns how many were killed.
		public static int DOKill(this Component target)
		{
			return DOTween.Tweens.Kill(t => ReferenceEquals(t.target, target));
		}

		static Vector3 Round(Vector3 v)
		{
			return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
		}
	}
}
