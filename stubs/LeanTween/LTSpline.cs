// Stand-in for the LeanTween library: LTSpline, a Catmull-Rom path. The first and last points only shape the
// curve; the path runs through the points between them, from pts[1] to pts[pts.Length - 2].
using System;
using UnityEngine;

public class LTSpline
{
	public Vector3[] pts;

	public LTSpline(params Vector3[] pts)
	{
		if (pts == null || pts.Length < 4)
			throw new ArgumentException("LTSpline needs at least 4 points");
		this.pts = (Vector3[])pts.Clone();
	}

	// The point at ratio 0..1 along the path (each section between two points takes an equal share).
	internal Vector3 point(float ratio)
	{
		int sections = pts.Length - 3;
		ratio = Math.Min(1f, Math.Max(0f, ratio));
		int i = Math.Min((int)(ratio * sections), sections - 1);
		float u = ratio * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u));
	}
}
