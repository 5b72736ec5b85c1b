/*
 * Shows the race results screen. Start reads the finishing order left by the gameplay scene, moves
 * the player's marker onto the player's rank slot, writes the place as text and labels the
 * opponent slots. Update sends Escape and taps on named buttons to the main menu, to the Android
 * leaderboard call, or to a reload of the track saved in PlayerPrefs by the selection screen. The
 * Java class handle made in Start is shared by the ad and leaderboard calls and stays null off
 * Android, so both calls are skipped there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankingManager : MonoBehaviour {

    public TextMesh YouFinished;
    public GameObject MyPlace;
    public GameObject[] RankObjects;
    /// <summary>
    /// Finishing order, index 0 being first place. Each index also picks the matching RankObjects
    /// entry, so RankObjects needs at least as many entries.
    /// </summary>
    List<string> RankNames;

    public Texture Finish2, HighScores2, Restart2;

    AndroidJavaClass jc;

    public GameObject GameManger;

	// Use this for initialization
	void Start () {

        // RankNames keeps the list reference taken here, so it stays usable after the scene
        // manager object is destroyed below.
        GameManger = GameObject.FindGameObjectWithTag("GameSceneManager");
        RankNames = GameManger.GetComponent<GamePlaySceneManager>().RankList;

        Destroy(GameManger);

        Debug.Log("Start");
        for(int i = 0; i < RankNames.Count; i++) {
            if(RankNames[i] == "MyPlayer") {
                // The player's marker takes the place of the slot it covers, and that slot is
                // hidden. Places beyond the fourth leave YouFinished unchanged.
                MyPlace.transform.position = RankObjects[i].transform.position;
                RankObjects[i].SetActive(false);

                if (i == 0) {
                    YouFinished.text = "1st";
                }
                else if(i == 1) {
                    YouFinished.text = "2nd";
                }
                else if(i == 2) {
                    YouFinished.text = "3rd";
                }
                else if(i == 3) {
                    YouFinished.text = "4th";
                }
            }
            // Opponent entries are matched by their last digit and given a fixed display name. An
            // entry ending in any other digit keeps the slot's existing text.
            if(RankNames[i].EndsWith("1")) {
                RankObjects[i].transform.Find("RankText").GetComponent<TextMesh>().text = "Mark";
            }
            if(RankNames[i].EndsWith("2")) {
                RankObjects[i].transform.Find("RankText").GetComponent<TextMesh>().text = "Joffrey";
            }
            if(RankNames[i].EndsWith("3")) {
                RankObjects[i].transform.Find("RankText").GetComponent<TextMesh>().text = "Randall";
            }
        }

        if (Application.platform == RuntimePlatform.Android) {
            jc = new AndroidJavaClass("com.lormera.tracerace.MainActivity");
        }

        if(jc != null) {
           jc.CallStatic("showAds", new object[] { });
        }

    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("1_MainMenu");
        }
        if (Input.GetMouseButtonDown(0)) {
            // A zero-direction ray returns only the 2D collider under the tapped point, and the
            // button is then told apart by its object name.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null) {
                Debug.Log(hit.collider.gameObject.name);
                if(hit.collider.gameObject.name == "FinishButton") {
                    Application.LoadLevel("1_MainMenu");
                    hit.collider.gameObject.renderer.material.mainTexture = Finish2;
                }
                else if(hit.collider.gameObject.name == "HighScoresButton") {
                    hit.collider.gameObject.renderer.material.mainTexture = HighScores2;
                    if(jc != null) {
                       jc.CallStatic("ShowLeaderboardsRequested", new object[] { });
                    }
                }
                else if(hit.collider.gameObject.name == "RestartButton")
                {
                    // PlayerPrefs.GetInt gives 0 when the key is missing, so City is the default.
                    // A value outside 0 to 3 loads no scene, but the pressed texture is still set.
                    int MyTrackState = PlayerPrefs.GetInt("MyTrackState");
                    if (MyTrackState == 0) {
                        Application.LoadLevel("TracingRoute_City");
                    }
                    else if (MyTrackState == 1) {
                        Application.LoadLevel("TracingRoute_F1");
                    }
                    else if (MyTrackState == 2) {
                        Application.LoadLevel("TracingRoute_Dirt");
                    }
                    else if (MyTrackState == 3) {
                        Application.LoadLevel("TracingRoute_Snow");
                    }
                    hit.collider.gameObject.renderer.material.mainTexture = Restart2;
                }
            }
        }
    }
}
