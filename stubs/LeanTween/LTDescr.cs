// Stand-in for the LeanTween library: LTDescr (one tween and its chained settings) and the LeanTweenType eases.
// A tween waits its delay, then reads its start value and moves in a straight line to its end value (every ease
// is linear here, except punch, which goes out to the value and back). setOnComplete is called once, in the frame
// the tween reaches its end.
using System;
using UnityEngine;

public enum LeanTweenType
{
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeOutQuint,
	easeInCirc,
	easeOutCirc,
	easeInOutExpo,
	easeInBack,
	easeOutBack,
	easeOutBounce,
	easeInOutBounce,
	punch
}

// The tween core (delay, loops, setOnComplete) is UnityEngine.TweenCore; the object tweened (cancel and isTweening find
// tweens by it, and the tween ends if it is destroyed) is its target.
public class LTDescr : TweenCore
{
	// Recorded only (every ease but punch runs as a linear curve).
	internal LeanTweenType ease;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = Math.Max(0f, delay);
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	// Plays back and forth; forever unless setRepeat gives a count.
	public LTDescr setLoopPingPong()
	{
		yoyo = true;
		if (loops == 0)
			loops = -1;
		return this;
	}

	// Number of legs to play (0: one; -1: forever). With ping-pong every other leg runs backwards.
	public LTDescr setRepeat(int repeat)
	{
		loops = repeat;
		return this;
	}

	// Punch goes out to the end value and back.
	internal override float Shape(float p)
	{
		if (ease != LeanTweenType.punch)
			return p;
		return p >= 1f ? 0f : (float)Math.Sin(p * Math.PI);
	}
}
