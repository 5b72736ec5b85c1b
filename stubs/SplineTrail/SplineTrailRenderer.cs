// Stands in for the spline trail asset: the trail adds a Knot to its spline as its object moves.
// maxLength is kept for drawing; nothing is drawn here, and the spline keeps its start.
using UnityEngine;

public class SplineTrailRenderer : MonoBehaviour {

	public CatmullRomSpline spline = new CatmullRomSpline();
	public float maxLength = 50;
	private Vector3 lastPosition;

	void Start () {
		lastPosition = transform.position;
	}

	void Update () {
		if(transform.position != lastPosition) {
			lastPosition = transform.position;
			spline.AddKnot(new Knot(lastPosition));
		}
	}

	public void Clear () {
		spline.Clear();
		lastPosition = transform.position;
	}
}
