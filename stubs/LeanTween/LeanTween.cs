// Stand-in for the LeanTween library: the static LeanTween class (the tweens the game starts, cancel, isTweening)
// and the list of running tweens, moved on once per frame from UnityEngine.Engine.Tick (scaled time).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static bool hooked;

	// Readies the library. The real one reserves room for that many tweens at once; this list has no fixed size.
	public static void init(int maxSimultaneousTweens)
	{
		Hook();
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return VectorTween(gameObject, time, () => t.position, v => t.position = v, to);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return FloatTween(gameObject, time, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, to);
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return FloatTween(gameObject, time, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, to);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return FloatTween(gameObject, time, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, to);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return FloatTween(gameObject, time, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, to);
	}

	// Moves the position along the spline through the points (the first and last only shape the curve).
	public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
	{
		Transform t = gameObject.transform;
		LTSpline spline = new LTSpline(to);
		LTDescr d = NewTween(gameObject, time);
		d.startup = punch => p => t.position = spline.point(p);
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return VectorTween(gameObject, time, () => t.localScale, v => t.localScale = v, to);
	}

	// Euler angles, each axis the shortest way round.
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		LTDescr d = NewTween(gameObject, time);
		d.startup = punch =>
		{
			Vector3 from = t.eulerAngles;
			Vector3 end = new Vector3(from.x + ShortestTurn(from.x, to.x), from.y + ShortestTurn(from.y, to.y),
				from.z + ShortestTurn(from.z, to.z));
			return p => t.eulerAngles = from + (end - from) * Shape(p, punch);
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
		LTDescr d = NewTween(gameObject, time);
		d.startup = punch => p => callOnUpdate(from + (to - from) * Shape(p, punch));
		return d;
	}

	// Stops every tween on this object, without calling their setOnComplete actions.
	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr d in tweens)
			if (d.gameObject == gameObject)
				d.cancelled = true;
		tweens.RemoveAll(d => d.cancelled);
	}

	// True while a tween on this object is alive (waiting for its delay included).
	public static bool isTweening(GameObject gameObject)
	{
		foreach (LTDescr d in tweens)
			if (d.IsAlive && d.gameObject == gameObject)
				return true;
		return false;
	}

	static LTDescr NewTween(GameObject gameObject, float time)
	{
		Hook();
		LTDescr d = new LTDescr();
		d.gameObject = gameObject;
		d.time = time;
		tweens.Add(d);
		return d;
	}

	static LTDescr FloatTween(GameObject gameObject, float time, Func<float> getter, Action<float> setter, float to)
	{
		LTDescr d = NewTween(gameObject, time);
		d.startup = punch =>
		{
			float from = getter();
			return p => setter(from + (to - from) * Shape(p, punch));
		};
		return d;
	}

	static LTDescr AngleTween(GameObject gameObject, float time, Func<float> getter, Action<float> setter, float to)
	{
		LTDescr d = NewTween(gameObject, time);
		d.startup = punch =>
		{
			float from = getter();
			float end = from + ShortestTurn(from, to);
			return p => setter(from + (end - from) * Shape(p, punch));
		};
		return d;
	}

	static LTDescr VectorTween(GameObject gameObject, float time, Func<Vector3> getter, Action<Vector3> setter, Vector3 to)
	{
		LTDescr d = NewTween(gameObject, time);
		d.startup = punch =>
		{
			Vector3 from = getter();
			return p => setter(from + (to - from) * Shape(p, punch));
		};
		return d;
	}

	// How far along from start to end the value is at position p: linear, or for punch out to the end and back.
	static float Shape(float p, bool punch)
	{
		if (!punch)
			return p;
		return p >= 1f ? 0f : (float)Math.Sin(p * Math.PI);
	}

	// The signed turn in (-180, 180] that takes angle "from" to angle "to".
	static float ShortestTurn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d <= -180f) d += 360f;
		return d;
	}

	static void Hook()
	{
		if (hooked)
			return;
		hooked = true;
		Engine.Tick += Update;
		Engine.Resetting += Reset;
	}

	static void Update()
	{
		float dt = Time.deltaTime;
		// Tweens started or cancelled by a callback during this update are seen from the next frame on.
		List<LTDescr> running = new List<LTDescr>(tweens);
		foreach (LTDescr d in running)
		{
			if (!d.IsAlive)
				continue;
			// A tween whose object was destroyed just ends, as in LeanTween.
			if (d.gameObject == null)
			{
				d.cancelled = true;
				continue;
			}
			try
			{
				d.Advance(dt);
			}
			catch (Exception e)
			{
				d.finished = true;
				Debug.LogException(e);
			}
		}
		tweens.RemoveAll(d => !d.IsAlive);
	}

	static void Reset()
	{
		foreach (LTDescr d in tweens)
			d.cancelled = true;
		tweens.Clear();
	}
}
