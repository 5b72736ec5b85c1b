/*
 * Escape returns to 2_Select; clicking the 2D collider named NextButton plays a click, shows a
 * large activity indicator and loads a scene chosen from PlayerPrefs.
 */
using UnityEngine;

public class TraceTutorial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("2_Select");
		}


		// A zero-direction 2D raycast from the pointer's world point finds the collider under it.
		if (Input.GetMouseButtonDown(0)){    
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (hit.collider != null) {
				
				Debug.Log(hit.collider.gameObject.name);
				
				if(hit.collider.gameObject.name == "NextButton")
				{
					
					Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
					
					GameObject.Find("ButtonClick").audio.Play();
					
					Handheld.StartActivityIndicator();

					// Coming from Menu leads to ButtonTutorial; coming from Select loads the
					// tracing scene for MyTrackState 0 to 3, and any other value loads nothing.
					if(PlayerPrefs.GetString("From") == "Menu")
					{
						PlayerPrefs.SetString("FromButton","Tracetutorial");
						Application.LoadLevel("ButtonTutorial");
					}
					else if(PlayerPrefs.GetString("From") == "Select")
					{
						int track = PlayerPrefs.GetInt("MyTrackState");
						if(track == 0)
						{
							Application.LoadLevel("TracingRoute_City");
						}
						else if(track == 1)
						{
							Application.LoadLevel("TracingRoute_F1");
						}
						else if(track == 2)
						{
							Application.LoadLevel("TracingRoute_Dirt");
						}
						else if(track == 3)
						{
							Application.LoadLevel("TracingRoute_Snow");
						}
					}
				}

			}
		}
	}
}
