using UnityEngine;

public class ButtonTutorial : MonoBehaviour {

	public TextMesh Text;
	
	// Use this for initialization
	void Start () {
		// When the tutorial was opened from the "Tracetutorial" button, a tap returns to the main
		// menu instead of starting a race.
		string FromBtn = PlayerPrefs.GetString("FromButton");
		if(FromBtn == "Tracetutorial")
			Text.text = "Tap to go back";
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			RaycastHit2D hit;
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			string FromBtn = PlayerPrefs.GetString("FromButton");
			if (hit.collider != null) {
				if(hit.collider.gameObject.name == "BackGround"){
					// The activity indicator starts only on a tap on the background, which loads a scene.
					Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
					Handheld.StartActivityIndicator();
					GameObject.Find("ButtonClick").audio.Play();
					if(FromBtn == "Tracetutorial")
						Application.LoadLevel("1_MainMenu");
					else
					{
						// Track states 0 to 3 select the four race scenes. Any other value loads
						// nothing.
						int CurTrack = PlayerPrefs.GetInt("MyTrackState");
						if(CurTrack == 0){
							Application.LoadLevel("GamePlay_City");	
						}else if(CurTrack == 1){
							Application.LoadLevel("GamePlay_F1");	
						}else if(CurTrack == 2){
							Application.LoadLevel("GamePlay_Dirt");	
						}else if(CurTrack == 3){
							Application.LoadLevel("GamePlay_Snow");	
						}
					}
						
				}
			}
		}
	}
}
