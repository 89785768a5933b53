//Stand-in for LeanTween's LTBezierPath (a tweening library that no registry here serves): a path of
//cubic Bezier segments, four points each, and place2d, which puts a transform at a fraction of the
//whole path's length.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTBezierPath
{
	//Points taken along each segment; the path between them is straight
	const int Samples = 32;

	readonly List<Vector3> points = new List<Vector3> ();
	readonly List<float> lengths = new List<float> ();

	public LTBezierPath (Vector3[] pts)
	{
		for (int i = 0; i + 3 < pts.Length; i += 4)
		{
			for (int s = 0; s <= Samples; s++)
			{
				float t = (float) s / Samples;
				float u = 1.0f - t;
				Vector3 p = pts [i] * (u * u * u) + pts [i + 1] * (3 * u * u * t) + pts [i + 2] * (3 * u * t * t) + pts [i + 3] * (t * t * t);
				Vector3 d = points.Count == 0 ? Vector3.zero : p - points [points.Count - 1];
				lengths.Add ((points.Count == 0 ? 0 : lengths [lengths.Count - 1]) + (float) Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z));
				points.Add (p);
			}
		}
	}

	//Ratios outside 0..1 stay at the path's ends
	public void place2d (Transform transform, float ratio)
	{
		float target = Math.Clamp (ratio, 0.0f, 1.0f) * lengths [lengths.Count - 1];
		int i = 1;
		while (i < points.Count - 1 && lengths [i] < target)
		{
			i++;
		}
		float span = lengths [i] - lengths [i - 1];
		transform.position = Vector3.Lerp (points [i - 1], points [i], span > 0 ? (target - lengths [i - 1]) / span : 1.0f);
	}
}
