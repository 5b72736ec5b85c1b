using UnityEngine;
using System;

//Class representing a knot on a bezier spline
[System.Serializable]
public class Knot
{	
	//The position of the knot in worldspace
	public Vector3 position;
	
	//The distance from this knot to the previous knot, value will be -1 if it has been invalidated
	public float distanceFromStart = -1;
	
	//Coordinates for subs on this knot (11 subs for now, but free-er would be better)
	public CatmullRomSpline.SubKnot[] subKnots = new CatmullRomSpline.SubKnot[11];
	
	/// <summary>
	/// New knots start with distanceFromStart at -1 until the spline measures them.
	/// </summary>
	public Knot(Vector3 position)
	{
		this.position = position;
	}
	
	//Invalidate this knot
	public void Invalidate()
	{
		distanceFromStart = -1;
	}
}
