using UnityEngine;

public class CursorOscillation : MonoBehaviour 
{
	private Vector3 initialLocalPos;
	
	public Vector3 axis = Vector3.right;
	public float speed = 1f;	// The number of cycles per second.
	public float amplitude = 1f;
	public float offset = 1f;
	
	void Awake()
	{
		// The start position is captured before the first Oscillate, which offsets from it.
		initialLocalPos = this.transform.localPosition;
		Oscillate( );
	}
	
	void Start()
	{
		Oscillate( );
	}
	
	void Update()
	{
		Oscillate( );
	}
	
	/// <summary>
	/// Sin(Time.time * speed) repeats every 2π/speed seconds, centred at offset along axis.
	/// </summary>
	void Oscillate()
	{
		// Set the current Position to its initial Local Position offset by the addition of the current time scaled by the speed in the direction of the axis times the amplitude.
		this.transform.localPosition = initialLocalPos + (axis * offset) + (axis * Mathf.Sin( Time.time * speed ) * amplitude);
	}
}
