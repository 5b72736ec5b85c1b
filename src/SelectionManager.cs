/*
 * Drives the pre-race selection screen, which steps through three pages: track, car and lap count.
 * Arrow taps and horizontal swipes set flags or values that Update consumes. Each change goes
 * through SwitchToTrackCarLap, which shows the current page, highlights its dot and item, and sets
 * the x position the second camera eases toward every frame. Choices are kept in enum fields whose
 * numbers double as array indices and PlayerPrefs values. The proceed button saves them all and
 * loads either the tutorial on the first play or the chosen track scene.
 */
using UnityEngine;

public class SelectionManager : MonoBehaviour {

    /// <summary>
    /// Start and latest position of a touch, compared when it ends to detect a swipe. All touches
    /// share these two fields.
    /// </summary>
    Vector2 fp;
    Vector2 lp;

    SelectionState MySelectionState;
    TrackState MyTrackState;
    CarState MyCarState;
    CarColorState MyCarColorState;
    LapState MyLapState;

    /// <summary>
    /// Each value is also the page's index into Dots and is saved to PlayerPrefs under
    /// MySelectionState.
    /// </summary>
    enum SelectionState {
        Track = 0,
        Car = 1,
        Lap = 2
    }
    /// <summary>
    /// The numbers index Tracks and TrackNumbers, are saved as MyTrackState, and pick the
    /// TracingRoute scene loaded here and by the results screen's restart.
    /// </summary>
    enum TrackState {
        City = 0,
        F1 = 1,
        Dirt = 2,
        Snow = 3
    }
    /// <summary>
    /// The numbers index Cars. Before saving and when the car page is drawn, the car is set to the
    /// value with the same number as the track.
    /// </summary>
    enum CarState {
        City = 0,
        F1 = 1,
        Dirt = 2,
        Snow = 3
    }
    enum CarColorState {
        Red = 0,
        White = 1,
        Green = 2,
        Yellow = 3
    }
    /// <summary>
    /// The values are the lap counts themselves, so bounds are checked against Two and Five rather
    /// than an array length, and the text shows the number directly.
    /// </summary>
    enum LapState {
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5
    }


    public GameObject[] Dots;
    public GameObject[] Tracks;
    public GameObject[] TrackNumbers;
    public GameObject ChooseTrackHolder;

    public GameObject[] Cars;
    public GameObject CarColorHolder;
    public GameObject HandSwipe, SwipeToChange;

    public GameObject NumberOfLaps;

    public TextMesh NumberOfLapsText;
    public GameObject NumberOfLapsTextGameObject;

    public GameObject ProceedToRaceButton;

    public Camera SecondCamera;

    /// <summary>
    /// Set by arrow taps and consumed by Update on the next frame, because the tap check runs after
    /// the arrow handling.
    /// </summary>
    public bool RightArrow;
    public bool LeftArrow;

    public bool RightSwipe, LeftSwipe;
    /// <summary>
    /// Once set it is never cleared, so the camera keeps easing toward CamMoveDest every frame.
    /// </summary>
    bool CamMove;
    Vector3 CamMoveDest;

	// Use this for initialization
	void Start () {
        MySelectionState = SelectionState.Track;
        MyTrackState = TrackState.City;
        MyCarState = CarState.City;
        MyCarColorState = CarColorState.White;
        MyLapState = LapState.Two;

        // Any value other than FirstTime, including a missing key, shows the swipe hint. The
        // proceed button stores FirstTime under this key.
        string FirstTimePlay = PlayerPrefs.GetString("FirstTimePlay");

        if(FirstTimePlay != "FirstTime") {
            SwipeToChange.SetActive(true);
            HandSwipe.SetActive(true);
            HandSwipe.GetComponent<Animator>().enabled = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The hint is hidden once its animator reaches the state named Stop, so its animation must
        // end in that state.
        if(HandSwipe.activeSelf) {
            AnimatorStateInfo AnimState = HandSwipe.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            if(AnimState.IsName("Stop")) {
                HandSwipe.SetActive(false);
                SwipeToChange.SetActive(false);
            }
        }
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("1_MainMenu");
        }
        if(LeftArrow || RightArrow) {
            if(RightArrow) {
                // Moving past Lap or before Track gives a value that no page branch of
                // SwitchToTrackCarLap matches, so the page and MySelectionState stay unchanged.
                SwitchToTrackCarLap((SelectionState)((int)MySelectionState + 1));
                RightArrow = false;
            }
            if(LeftArrow) {
                SwitchToTrackCarLap((SelectionState)((int)MySelectionState - 1));
                LeftArrow = false;
            }
        }
        foreach( Touch touch in Input.touches) {
            if(touch.phase == TouchPhase.Began) {
                fp = touch.position;
                lp = touch.position;
            }
            if(touch.phase == TouchPhase.Moved) {
                lp = touch.position;
            }
            if(touch.phase == TouchPhase.Ended) {
                // A finger moving left by more than 80 pixels counts as RightSwipe, which
                // advances. For example, from x 500 to 380 the difference is 120. Moves of 80 or
                // less in either direction are ignored.
                if((fp.x - lp.x) > 80) {
                    RightSwipe = true;
                }else if((fp.x - lp.x) < -80) {
                    LeftSwipe = true;
                }
            }
        }
        if(RightSwipe) {
            // Only the current page's value changes, capped at the last array entry or at five
            // laps. The page is then redrawn even when the value was already at its limit.
            if(MySelectionState == SelectionState.Track && ((int)MyTrackState + 1) <= (Tracks.Length - 1)){
                MyTrackState = (TrackState)((int)MyTrackState + 1);
            }else if(MySelectionState == SelectionState.Car && ((int)MyCarState + 1) <= (Cars.Length - 1)){
                MyCarState = (CarState)((int)MyCarState + 1);
            }else if(MySelectionState == SelectionState.Lap && ((int)MyLapState + 1) <= (int)LapState.Five) {
                MyLapState = (LapState)((int)MyLapState + 1);
            }
            SwitchToTrackCarLap(MySelectionState);
            RightSwipe = false;
        }
        if(LeftSwipe) {
            // Same as the right swipe, with lower limits: index 0 for track and car, and two laps
            // for the lap count.
            if(MySelectionState == SelectionState.Track && ((int)MyTrackState - 1) >= 0) {
                MyTrackState = (TrackState)((int)MyTrackState - 1);
            }else if(MySelectionState == SelectionState.Car && ((int)MyCarState - 1) >= 0) {
                MyCarState = (CarState)((int)MyCarState - 1);
            }else if(MySelectionState == SelectionState.Lap && ((int)MyLapState - 1) >= (int)LapState.Two) {
                MyLapState = (LapState)((int)MyLapState - 1);
            }
            SwitchToTrackCarLap(MySelectionState);
            LeftSwipe = false;
        }
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null) {
                if (hit.collider.gameObject.name == "LeftArrow") {
                    LeftArrow = true;
                }
                else if (hit.collider.gameObject.name == "RightArrow") {
                    RightArrow = true;
                }
                else if (hit.collider.gameObject.name == "1b") {
                    MyTrackState = TrackState.City;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if (hit.collider.gameObject.name == "2b") {
                    MyTrackState = TrackState.F1;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if (hit.collider.gameObject.name == "3b") {
                    MyTrackState = TrackState.Dirt;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if (hit.collider.gameObject.name == "4b") {
                    MyTrackState = TrackState.Snow;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if (hit.collider.gameObject.name == "white") {
                    MyCarColorState = CarColorState.White;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if (hit.collider.gameObject.name == "red") {
                    MyCarColorState = CarColorState.Red;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if (hit.collider.gameObject.name == "green") {
                    MyCarColorState = CarColorState.Green;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if(hit.collider.gameObject.name == "yellow") {
                    MyCarColorState = CarColorState.Yellow;
                    SwitchToTrackCarLap(MySelectionState);
                }
                else if(hit.collider.gameObject.name == "ProceedButton") {
                    // Shows the platform loading spinner while the next scene loads.
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();
                    GameObject.Find("ButtonClick").audio.Play();
                    // The car saved is always the one matching the track, whatever MyCarState
                    // held.
                    if(MyTrackState == TrackState.City) {
                        MyCarState = CarState.City;
                    }
                    else if(MyTrackState == TrackState.F1) {
                        MyCarState = CarState.F1;
                    }
                    else if(MyTrackState == TrackState.Dirt) {
                        MyCarState = CarState.Dirt;
                    }
                    else if(MyTrackState == TrackState.Snow) {
                        MyCarState = CarState.Snow;
                    }

                    PlayerPrefs.SetInt("MySelectionState", (int)MySelectionState);
                    PlayerPrefs.SetInt("MyTrackState", (int)MyTrackState);
                    PlayerPrefs.SetInt("MyCarState", (int)MyCarState);
                    Debug.Log("Car" + (int)MyCarState);
                    PlayerPrefs.SetInt("MyCarColorState", (int)MyCarColorState);
                    PlayerPrefs.SetInt("MyLapState", (int)MyLapState);

                    string FirstTimePlay = PlayerPrefs.GetString("FirstTimePlay");
                    // On the first proceed the flag is stored and From is set to Select, so the
                    // tutorial opens before any race. Later proceeds go straight to the track
                    // scene.
                    if (FirstTimePlay != "FirstTime")
                    {
                        PlayerPrefs.SetString("FirstTimePlay","FirstTime");
                        PlayerPrefs.SetString("From","Select");
                        Application.LoadLevel("4_TraceTutorial");
                    }
                    else if(FirstTimePlay == "FirstTime")
                    {
                        if(MyTrackState == TrackState.City) {
                            Application.LoadLevel("TracingRoute_City");
                        }
                        else if(MyTrackState == TrackState.F1) {
                            Application.LoadLevel("TracingRoute_F1");
                        }
                        else if(MyTrackState == TrackState.Dirt) {
                            Application.LoadLevel("TracingRoute_Dirt");
                        }
                        else if(MyTrackState == TrackState.Snow) {
                            Application.LoadLevel("TracingRoute_Snow");
                        }
                    }

                }
            }
        }
        if(CamMove) {
            // A Lerp factor of 0.5 halves the remaining x distance each frame: 8 units becomes 4,
            // then 2, then 1. The camera approaches but never exactly reaches the target, and y
            // and z stay put.
            SecondCamera.transform.position = Vector3.Lerp(SecondCamera.transform.position, new Vector3(CamMoveDest.x,SecondCamera.transform.position.y,SecondCamera.transform.position.z), 0.5f);
        }
	}

    /// <summary>
    /// Plays the swipe sound, activates only the holder for the requested page, sets the camera
    /// target and records the page as current. A value outside Track to Lap matches none of the
    /// page branches.
    /// </summary>
    void SwitchToTrackCarLap(SelectionState Mystate) {
        GameObject.Find("SwipeSound").audio.Play();
        if(Mystate == SelectionState.Track) {
            ChooseTrackHolder.SetActive(true);
            CarColorHolder.SetActive(false);
            NumberOfLaps.SetActive(false);
            MySelectionState = Mystate;
            if((int)MyTrackState >= 0 && (int)MyTrackState <= (Tracks.Length - 1)) {
                CamMoveDest = Tracks[(int)MyTrackState].transform.position;
                SwapLayer(TrackNumbers, TrackNumbers[(int)MyTrackState]);
            }
            CamMove = true;
        }
        else if(Mystate == SelectionState.Car) {
            // The car page always shows the car matching the track, overwriting MyCarState,
            // including any change made by a car-page swipe.
            if(MyTrackState == TrackState.City) {
                MyCarState = CarState.City;
            }
            else if(MyTrackState == TrackState.F1) {
                MyCarState = CarState.F1;
            }
            else if(MyTrackState == TrackState.Dirt) {
                MyCarState = CarState.Dirt;
            }
            else if(MyTrackState == TrackState.Snow) {
                MyCarState = CarState.Snow;
            }
            ChooseTrackHolder.SetActive(false);
            CarColorHolder.SetActive(true);
            NumberOfLaps.SetActive(false);
            MySelectionState = Mystate;
            // The range check keeps the array index valid. The shown car sprite is tinted with the
            // stored colour.
            if((int)MyCarState >= 0 && (int)MyCarState <= (Cars.Length - 1)) {
                CamMoveDest = Cars[(int)MyCarState].transform.position;
                Cars[(int)MyCarState].GetComponent<SpriteRenderer>().color = SendMeColor(MyCarColorState);
            }
            CamMove = true;
        }
        else if(Mystate == SelectionState.Lap) {
            ChooseTrackHolder.SetActive(false);
            CarColorHolder.SetActive(false);
            NumberOfLaps.SetActive(true);
            MySelectionState = Mystate;
            if((int)MyLapState >= (int)LapState.Two && (int)MyLapState <= (int)LapState.Five) {
                NumberOfLapsText.text = ((int)MyLapState).ToString();
            }
            CamMoveDest = NumberOfLapsTextGameObject.transform.position;
            CamMove = true;
        }
        // Highlights the dot for this page. A step number beyond the end of Dots is skipped.
        if((int)Mystate >= 0 && (int)Mystate <= (Dots.Length - 1)) {
            SwapLayer(Dots, Dots[(int)Mystate]);
        }
    }

    /// <summary>
    /// Turns a colour choice into an RGB tint for the car sprite. Any other value falls back to
    /// white.
    /// </summary>
    Color SendMeColor(CarColorState ColorState) {
        if(ColorState == CarColorState.White) {
            return new Color(1f,1f,1f);
        }else if(ColorState == CarColorState.Red) {
            return new Color(0.7f,0f,0f);
        }else if(ColorState == CarColorState.Green) {
            return new Color(0f,0.42f,0.02f);
        }else if(ColorState == CarColorState.Yellow) {
            return new Color(0.56f,0.6f,0f);
        }else {
            return Color.white;
        }
    }

    /// <summary>
    /// Gives the chosen object sortingOrder 2 and every other object 0, so the chosen sprite draws
    /// above the rest. Each element needs a SpriteRenderer.
    /// </summary>
    void SwapLayer(GameObject[] objArray, GameObject Show) {
        foreach(GameObject obj in objArray) {
            if(obj == Show) {
                obj.GetComponent<SpriteRenderer>().sortingOrder = 2;
            }else {
                obj.GetComponent<SpriteRenderer>().sortingOrder = 0;
            }
        }
    }
}
