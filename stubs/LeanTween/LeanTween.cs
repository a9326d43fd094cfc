// Stand-in for the LeanTween library: the static LeanTween class (the tweens the game starts, cancel, isTweening)
// and the list of running tweens, moved on once per frame from UnityEngine.Engine.Tick (UnityEngine.TweenRunner).
using System;
using UnityEngine;

public static class LeanTween
{
	// A tween whose object was destroyed just ends, as in LeanTween; one that fails is logged and ends.
	static readonly TweenRunner<LTDescr> tweens = new TweenRunner<LTDescr>(e => Debug.LogException(e));

	// Readies the library. The real one reserves room for that many tweens at once; this list has no fixed size.
	public static void init(int maxSimultaneousTweens)
	{
		tweens.Hook();
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return tweens.Vector(gameObject, time, () => t.position, v => t.position = v, to);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return tweens.Float(gameObject, time, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, to);
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return tweens.Float(gameObject, time, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, to);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return tweens.Float(gameObject, time, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, to);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return tweens.Float(gameObject, time, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, to);
	}

	// Moves the position along the spline through the points (the first and last only shape the curve).
	public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
	{
		Transform t = gameObject.transform;
		LTSpline spline = new LTSpline(to);
		LTDescr d = tweens.New(gameObject, time);
		d.startup = () => p => t.position = spline.point(p);
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return tweens.Vector(gameObject, time, () => t.localScale, v => t.localScale = v, to);
	}

	// Euler angles, each axis the shortest way round.
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		LTDescr d = tweens.New(gameObject, time);
		d.startup = () =>
		{
			Vector3 from = t.eulerAngles;
			Vector3 end = TweenCore.ShortestEnd(from, to);
			return p => t.eulerAngles = from + (end - from) * d.Shape(p);
		};
		return d;
	}

	public static LTDescr rotateY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return AngleTween(gameObject, time, () => t.eulerAngles.y, y => { Vector3 e = t.eulerAngles; e.y = y; t.eulerAngles = e; }, to);
	}

	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return AngleTween(gameObject, time, () => t.eulerAngles.z, z => { Vector3 e = t.eulerAngles; e.z = z; t.eulerAngles = e; }, to);
	}

	// Calls callOnUpdate each frame with a value going from "from" to "to".
	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = tweens.New(gameObject, time);
		d.startup = () => p => callOnUpdate(from + (to - from) * d.Shape(p));
		return d;
	}

	// Stops every tween on this object, without calling their setOnComplete actions.
	public static void cancel(GameObject gameObject)
	{
		tweens.Kill(d => (GameObject)d.target == gameObject);
	}

	// True while a tween on this object is alive (waiting for its delay included).
	public static bool isTweening(GameObject gameObject)
	{
		return tweens.Any(d => (GameObject)d.target == gameObject);
	}

	static LTDescr AngleTween(GameObject gameObject, float time, Func<float> getter, Action<float> setter, float to)
	{
		LTDescr d = tweens.New(gameObject, time);
		d.startup = () =>
		{
			float from = getter();
			float end = from + TweenCore.ShortestTurn(from, to);
			return p => setter(from + (end - from) * d.Shape(p));
		};
		return d;
	}
}
