using UnityEngine;

/// <summary>
/// Awake overwrites the shared reference, so with two copies loaded the most recent one wins.
/// </summary>
public class iGUICode_TracingRoute_F1 : MonoBehaviour
{	
	[HideInInspector]
	public iGUI.iGUIProgressBar progressBar1;
	[HideInInspector]
	public iGUI.iGUIRoot root1;
	
	// Singleton instance.
	private static iGUICode_TracingRoute_F1 instance;
	
	void Awake()
	{
		instance = this;
	}
	
	// Function so other scripts can access your events and methods.
	public static iGUICode_TracingRoute_F1 getInstance()
	{
		// Returns null before any instance has awoken.
		return instance;
	}
}
