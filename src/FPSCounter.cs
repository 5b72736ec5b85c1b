/*
 * Shows a white frames-per-second label in the top-left corner and caps the target frame rate at
 * 60.
 */
using UnityEngine;
 
public class FPSCounter : MonoBehaviour
{
	GUIStyle style=new GUIStyle();
	void Awake()
	{
		style.fontSize = 20;
		style.normal.textColor = Color.white;
		Application.targetFrameRate = 60;
	}
	
	void OnGUI()
	{
		float fps=1/Time.smoothDeltaTime;
		GUI.Label (new Rect (10,5,50,20), fps.ToString("#,##0.0 fps"),style);	
	}
}
