/*
 * Runs the main menu. A tap on a named button plays the shared click sound, shows that button's
 * pressed sprite, and then starts the selection scene, opens the tutorial or asks the Android side
 * for leaderboards. Releasing the mouse restores every button's normal sprite, and Escape quits.
 */
using UnityEngine;

public class Scene1Manager : MonoBehaviour {

    public Sprite PlayButton;
    public Sprite PlayButton2;

    public Sprite HowToPlay;
    public Sprite HowToPlay2;

    public Sprite HighScores;
    public Sprite HighScores2;

    public GameObject Play_Button;
    public GameObject HowToPlay_Button;
    public GameObject HighScores_Button;

    AndroidJavaClass jc;

	// Use this for initialization
	void Start () {

        if (Application.platform == RuntimePlatform.Android) {
            jc = new AndroidJavaClass("com.lormera.tracerace.MainActivity");
        }

	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
        if (Input.GetMouseButtonDown(0)) {
            // The zero-direction ray returns only the 2D collider under the tapped point. Each
            // branch expects a scene object named ButtonClick that has an audio source.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null) {
                Debug.Log(hit.collider.gameObject.name);
                if(hit.collider.gameObject.name == "PlayButton") {
                    GameObject.Find("ButtonClick").audio.Play();
                    hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = PlayButton2;
                    Application.LoadLevel("2_Select");
                }
                else if(hit.collider.gameObject.name == "HowToPlay") {
                    GameObject.Find("ButtonClick").audio.Play();
                    hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = HowToPlay2;
                    // The selection screen sets this same key to Select before it opens the
                    // tutorial, so the value Menu marks that the tutorial came from here.
                    PlayerPrefs.SetString("From","Menu");
                    Application.LoadLevel("4_TraceTutorial");
                }
                else if(hit.collider.gameObject.name == "Highscores") {
                    GameObject.Find("ButtonClick").audio.Play();
                    hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = HighScores2;
                   if(jc != null) {
                     jc.CallStatic("ShowLeaderboardsRequested", new object[] { });
                   }
                }
            }
        }
        // Resetting all three sprites on release undoes the pressed look of whichever button was
        // hit. This matters for the leaderboard button, because it leaves this scene loaded.
        if (Input.GetMouseButtonUp(0)) {
            Play_Button.GetComponent<SpriteRenderer>().sprite = PlayButton;
            HowToPlay_Button.GetComponent<SpriteRenderer>().sprite = HowToPlay;
            HighScores_Button.GetComponent<SpriteRenderer>().sprite = HighScores;
        }
	}
}
