using UnityEngine;

/// <summary>
/// Each Awake replaces the stored reference; only the newest instance stays reachable through
/// getInstance.
/// </summary>
public class iGUICode_TracingRoute_Snow : MonoBehaviour
{	
	[HideInInspector]
	public iGUI.iGUIProgressBar progressBar1;
	[HideInInspector]
	public iGUI.iGUIRoot root1;
	
	// Singleton instance.
	private static iGUICode_TracingRoute_Snow instance;
	
	void Awake()
	{
		instance = this;
	}
	
	// Function so other scripts can access your events and methods.
	public static iGUICode_TracingRoute_Snow getInstance()
	{
		// Null before Awake has run on any instance.
		return instance;
	}
}
