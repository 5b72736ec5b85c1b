using UnityEngine;

/// <summary>
/// Registers itself in Awake; a later-awakened copy replaces the static reference, so only the last
/// one is reachable.
/// </summary>
public class iGUICode_TracingRoute_Dirt : MonoBehaviour
{	
	[HideInInspector]
	public iGUI.iGUIProgressBar progressBar1;
	[HideInInspector]
	public iGUI.iGUIRoot root1;
	
	// Singleton instance.
	private static iGUICode_TracingRoute_Dirt instance;
	
	void Awake()
	{
		instance = this;
	}
	
	// Function so other scripts can access your events and methods.
	public static iGUICode_TracingRoute_Dirt getInstance()
	{
		// Null until an instance has run Awake, so callers running earlier must check.
		return instance;
	}
}
