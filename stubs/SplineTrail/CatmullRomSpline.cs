// Stands in for the spline trail asset: a Catmull-Rom curve through its knots. Each knot's subKnots
// sample the curve from it to the next knot, and distanceFromStart measures along the curve.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each added knot re-measures any segment that ends at a knot with a negative distanceFromStart,
/// filling that segment's subKnots with sampled points and running distances. Position and tangent
/// lookups clamp the distance, find the segment and then the sub-knot, and interpolate between the
/// two samples.
/// </summary>
public class CatmullRomSpline {

	public struct SubKnot {
		public float distanceFromStart;
		public Vector3 position;
	}

	private List<Knot> knots = new List<Knot>();

	// The new knot bends the curve into the last knot too, so that part is measured again.
	public void AddKnot (Knot knot) {
		knots.Add(knot);
		if(knots.Count > 1)
			knots[knots.Count - 2].Invalidate();
		knots[0].distanceFromStart = 0;
		for(int i = 1; i < knots.Count; i++) {
			if(knots[i].distanceFromStart < 0)
				Measure(i - 1);
		}
	}

	public void Clear () {
		knots.Clear();
	}

	public float Length () {
		return knots.Count == 0 ? 0 : knots[knots.Count - 1].distanceFromStart;
	}

	public Vector3 FindPositionFromDistance (float distance) {
		return Along(distance, false);
	}

	public Vector3 FindTangentFromDistance (float distance) {
		return Along(distance, true);
	}

	private void Measure (int segment) {
		Knot knot = knots[segment];
		float distance = knot.distanceFromStart;
		Vector3 last = knot.position;
		for(int i = 0; i < knot.subKnots.Length; i++) {
			Vector3 point = Point(segment, i / (float)(knot.subKnots.Length - 1));
			distance += Vector3.Distance(last, point);
			knot.subKnots[i] = new SubKnot { distanceFromStart = distance, position = point };
			last = point;
		}
		knots[segment + 1].distanceFromStart = distance;
	}

	private Vector3 Point (int segment, float t) {
		Vector3 p0 = knots[Math.Max(segment - 1, 0)].position, p1 = knots[segment].position;
		Vector3 p2 = knots[segment + 1].position, p3 = knots[Math.Min(segment + 2, knots.Count - 1)].position;
		return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t * t + (3 * p1 - p0 - 3 * p2 + p3) * t * t * t);
	}

	private Vector3 Along (float distance, bool tangent) {
		if(knots.Count < 2)
			return knots.Count == 0 || tangent ? Vector3.zero : knots[0].position;
		distance = Mathf.Clamp(distance, 0, Length());
		int k = 0;
		while(k < knots.Count - 2 && knots[k + 1].distanceFromStart < distance)
			k++;
		CatmullRomSpline.SubKnot[] subs = knots[k].subKnots;
		int s = 0;
		while(s < subs.Length - 2 && subs[s + 1].distanceFromStart < distance)
			s++;
		if(tangent)
			return (subs[s + 1].position - subs[s].position).normalized;
		float span = subs[s + 1].distanceFromStart - subs[s].distanceFromStart;
		return Vector3.Lerp(subs[s].position, subs[s + 1].position, span > 0 ? (distance - subs[s].distanceFromStart) / span : 0);
	}
}
