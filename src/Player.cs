/*
 * Walks the object along the trail's spline at speed units per second, faces it along the tangent,
 * trims the trail to the part still ahead, and cross-fades Idle or Walk.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	public float speed;
	public SplineTrailRenderer trailReference;
	public Animation anim;
	
	private float distance;
	private Vector3 lastPosition;
	
	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		float totalDistance = trailReference.spline.Length();
		// Distance stays between 0 and 0.1 short of the spline's end.
		distance = Mathf.Clamp(distance + speed * Time.deltaTime,0,totalDistance-0.1f);
		
		
		// Example: a total of 10 and a distance of 4 give a maxLength of 6.
		trailReference.maxLength = Mathf.Max(totalDistance-distance,0);
		
		Vector3 tangent = trailReference.spline.FindTangentFromDistance(distance);
		Vector3 pos = trailReference.spline.FindPositionFromDistance(distance);
		
		// A zero tangent skips the update, leaving the transform and lastPosition unchanged.
		if(tangent != Vector3.zero)
		{
			if(anim!=null)
			{
				if(lastPosition==pos)
					anim.CrossFade("Idle");
				else
					anim.CrossFade("Walk");
			}
			
			transform.forward = tangent;
			transform.position = lastPosition = pos;
		}
		
		
	}
}
