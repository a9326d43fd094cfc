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

public class LTDescr
{
	// The object tweened: cancel and isTweening find tweens by it, and the tween ends if it is destroyed.
	internal GameObject gameObject;
	internal float time;
	internal float delay;
	// Recorded only (every ease but punch runs as a linear curve).
	internal LeanTweenType ease;
	// Number of legs to play (0: one; -1: forever). With ping-pong every other leg runs backwards.
	internal int loopCount;
	internal bool pingPong;
	internal Action onComplete;

	// Called when the tween starts (after its delay): reads the start value and returns the function that sets the
	// value for a position from 0 (start) to 1 (end); punch says the value must come back to the start.
	internal Func<bool, Action<float>> startup;
	Action<float> setPosition;
	float elapsed;

	// Sums of frame steps are not exact in float: a tween ends in the frame that reaches its time within this.
	const float TimeTolerance = 0.0001f;

	internal bool finished;
	internal bool cancelled;

	internal bool IsAlive { get { return !finished && !cancelled; } }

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
		pingPong = true;
		if (loopCount == 0)
			loopCount = -1;
		return this;
	}

	public LTDescr setRepeat(int repeat)
	{
		loopCount = repeat;
		return this;
	}

	// Moves the tween on by dt seconds; sets finished (and calls setOnComplete's action) when it reaches its end.
	internal void Advance(float dt)
	{
		elapsed += dt;
		if (elapsed < delay - TimeTolerance)
			return;
		if (setPosition == null)
			setPosition = startup(ease == LeanTweenType.punch);

		int legs = loopCount == 0 ? 1 : loopCount;
		float t = Math.Max(0f, elapsed - delay);
		if (legs > 0 && (time <= 0f || t >= time * legs - TimeTolerance))
		{
			bool endsAtStart = pingPong && legs % 2 == 0;
			setPosition(endsAtStart ? 0f : 1f);
			finished = true;
			if (onComplete != null)
				onComplete();
			return;
		}
		if (time <= 0f)
		{
			setPosition(1f);
			return;
		}

		int leg = (int)(t / time);
		float position = (t - leg * time) / time;
		if (pingPong && leg % 2 == 1)
			position = 1f - position;
		setPosition(position);
	}
}
