using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds trail data across scenes; the lists are reset when this object starts.
/// </summary>
public class TheDataStack : MonoBehaviour {

    public List<Vector3> TrailPositions;
    public List<float> TrailSpeeds;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
        TrailPositions = new List<Vector3>();
        TrailSpeeds = new List<float>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
