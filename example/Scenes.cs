// The start's scene builders: each makes what that scene would hold for the game's scripts, the
// objects that they look up, are handed or hit, with the names, tags, positions, colliders and
// inspector values that they read. Art is named blank placeholders; the four tracks share one layout.
using System.Collections.Generic;
using UnityEngine;
using iGUI;

/// <summary>
/// Each builder runs inside Engine.Load while it is building, so nothing made here is woken until
/// the builder returns; fields can be set after AddComponent and before the scripts' Awake reads
/// them.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The order matters: Setup lays out the Track_ and Car_ pictures by index, and Race fills the
	/// AIData fields for each name.
	/// </summary>
	static readonly string[] Tracks = { "City", "F1", "Dirt", "Snow" };

	// Checkpoints 1 to 8 around the track, on its corners and half way along each side.
	static readonly Vector3[] Checkpoints = {
		new Vector3(10, 0, 2), new Vector3(18, 0, 2), new Vector3(18, 0, 6), new Vector3(18, 0, 10),
		new Vector3(10, 0, 10), new Vector3(2, 0, 10), new Vector3(2, 0, 6), new Vector3(2, 0, 2)
	};

	public static void Register() {
		Engine.AddLevel("1_MainMenu", Menu);
		Engine.AddLevel("2_Select", Setup);
		Engine.AddLevel("4_TraceTutorial", Tutorial);
		Engine.AddLevel("ButtonTutorial", Buttons);
		foreach (string track in Tracks) {
			// Each pass of foreach has its own track variable, so every lambda builds its own
			// track.
			Engine.AddLevel("TracingRoute_" + track, () => Tracing(track));
			Engine.AddLevel("GamePlay_" + track, () => Race(track));
		}
		// OnLevelWasLoaded gets the index in the order added: 1_MainMenu is 0, 2_Select 1,
		// 4_TraceTutorial 2, ButtonTutorial 3, then the TracingRoute_ and GamePlay_ pairs from 4,
		// so GamePlay_F1 is 7 and FinalScene is 12.
		Engine.AddLevel("FinalScene", Results);
	}

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged") {
		GameObject o = new GameObject(name);
		o.tag = tag;
		if (parent != null)
			o.transform.parent = parent.transform;
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static T Make<T>(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged") where T : Component, new() {
		return Make(name, x, y, z, parent, tag).AddComponent<T>();
	}

	/// <summary>
	/// Names count from zero: Textures("Car", 4) gives Car0 to Car3.
	/// </summary>
	static Texture[] Textures(string name, int count) {
		Texture[] textures = new Texture[count];
		for (int i = 0; i < count; i++)
			textures[i] = new Texture { name = name + i };
		return textures;
	}

	static GameObject Picture(string name, float x, float y, GameObject parent = null) {
		SpriteRenderer picture = Make<SpriteRenderer>(name, x, y, 0, parent);
		picture.sprite = new Sprite { name = name };
		return picture.gameObject;
	}

	/// <summary>
	/// The 2D box is centred on the object, so Physics2D.Raycast finds the button within half its
	/// width and half its height of its centre; the default size is 3 by 2.
	/// </summary>
	static GameObject Button(string name, float x, float y, GameObject parent = null, float width = 3, float height = 2) {
		GameObject button = Picture(name, x, y, parent);
		button.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return button;
	}

	/// <summary>
	/// A Renderer with a texture, which look reports as a texture rather than a sprite.
	/// </summary>
	static GameObject Panel(string name, float x, float y, float z, string texture) {
		GameObject panel = Make(name, x, y, z);
		panel.AddComponent<Renderer>().material.mainTexture = new Texture { name = texture };
		return panel;
	}

	/// <summary>
	/// A 3D box that Physics.Raycast and the Engine's collision messages use.
	/// </summary>
	static GameObject Box(GameObject o, float width, float height, float depth) {
		o.AddComponent<BoxCollider>().size = new Vector3(width, height, depth);
		return o;
	}

	static GameObject Sound(string name, GameObject parent = null) {
		return Make<AudioSource>(name, 0, 0, 0, parent).gameObject;
	}

	static void Camera2D() {
		Make<Camera>("Main Camera", 0, 0, -10, null, "MainCamera");
	}

	// Looks down: screen x is world x and screen y is world z.
	static void CameraDown() {
		Make<Camera>("Main Camera", 0, 10, 0, null, "MainCamera").transform.rotation = Quaternion.Euler(90, 0, 0);
	}

	static void Menu() {
		Camera2D();
		Scene1Manager menu = Make<Scene1Manager>("Scene1Manager");
		menu.PlayButton = new Sprite { name = "PlayButton" };
		menu.PlayButton2 = new Sprite { name = "PlayButton2" };
		menu.HowToPlay = new Sprite { name = "HowToPlay" };
		menu.HowToPlay2 = new Sprite { name = "HowToPlay2" };
		menu.HighScores = new Sprite { name = "HighScores" };
		menu.HighScores2 = new Sprite { name = "HighScores2" };
		// The object names are what tap takes, as in tap PlayButton; the three buttons sit in a
		// column at x 10.
		menu.Play_Button = Button("PlayButton", 10, 8);
		menu.HowToPlay_Button = Button("HowToPlay", 10, 5);
		menu.HighScores_Button = Button("Highscores", 10, 2);
		Sound("ButtonClick");
		// The music object carries the BackGroundSound tag and has both tracks as its children.
		SoundContinue music = Make<SoundContinue>("BackGroundSound", 0, 0, 0, null, "BackGroundSound");
		music.Menu_Sound = Sound("Menu_Sound", music.gameObject);
		music.GamePlaySound = Sound("GamePlaySound", music.gameObject);
	}

	static void Setup() {
		Camera2D();
		SelectionManager setup = Make<SelectionManager>("SelectionManager");
		setup.Dots = new GameObject[3];
		for (int i = 0; i < 3; i++)
			setup.Dots[i] = Picture("Dot" + (i + 1), 8 + 2 * i, 9);
		setup.ChooseTrackHolder = Make("ChooseTrackHolder");
		setup.CarColorHolder = Make("CarColorHolder");
		setup.Tracks = new GameObject[4];
		setup.TrackNumbers = new GameObject[4];
		setup.Cars = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Track pictures sit 20 apart, starting at x 0 and y 100, where SecondCamera also
			// sits; the cars are at y 120.
			setup.Tracks[i] = Picture("Track_" + Tracks[i], 20 * i, 100, setup.ChooseTrackHolder);
			// The number buttons 1b to 4b and the colour buttons below share x 4 to 16. Only the
			// active holder's buttons are hit, because Engine.All skips inactive objects.
			setup.TrackNumbers[i] = Button((i + 1) + "b", 4 + 4 * i, 2, setup.ChooseTrackHolder);
			setup.Cars[i] = Picture("Car_" + Tracks[i], 20 * i, 120, setup.CarColorHolder);
		}
		string[] colours = { "white", "red", "green", "yellow" };
		for (int i = 0; i < 4; i++)
			Button(colours[i], 4 + 4 * i, 2, setup.CarColorHolder);
		setup.NumberOfLaps = Make("NumberOfLaps");
		setup.NumberOfLapsText = Make<TextMesh>("NumberOfLapsText", 0, 140, 0, setup.NumberOfLaps);
		setup.NumberOfLapsText.text = "2";
		setup.NumberOfLapsTextGameObject = setup.NumberOfLapsText.gameObject;
		setup.SecondCamera = Make<Camera>("SecondCamera", 0, 100, -10);
		Animator hand = Picture("HandSwipe", 10, 6).AddComponent<Animator>();
		hand.states = new string[] { "Swipe", "Stop" };
		// While disabled, its time stands still, because Frame only advances enabled animators.
		hand.enabled = false;
		setup.HandSwipe = hand.gameObject;
		TextMesh swipe = Make<TextMesh>("SwipeToChange", 10, 7);
		swipe.text = "Swipe to change";
		setup.SwipeToChange = swipe.gameObject;
		Button("LeftArrow", 2, 5, null, 2, 2);
		Button("RightArrow", 18, 5, null, 2, 2);
		setup.ProceedToRaceButton = Button("ProceedButton", 18, 9);
		Sound("SwipeSound");
		Sound("ButtonClick");
		// Engine.Wake skips objects that are not active in the hierarchy, so these four get no
		// Awake while they are hidden.
		setup.CarColorHolder.SetActive(false);
		setup.NumberOfLaps.SetActive(false);
		setup.HandSwipe.SetActive(false);
		setup.SwipeToChange.SetActive(false);
	}

	static void Tutorial() {
		Camera2D();
		Make<TraceTutorial>("TraceTutorial");
		Button("NextButton", 16, 2);
		Sound("ButtonClick");
		Picture("Pointer", 6, 5).AddComponent<CursorOscillation>();
	}

	static void Buttons() {
		Camera2D();
		ButtonTutorial tutorial = Make<ButtonTutorial>("ButtonTutorial");
		tutorial.Text = Make<TextMesh>("Text", 10, 8);
		tutorial.Text.text = "Tap to race";
		// Spans x 0 to 20 and y 0 to 10.
		Button("BackGround", 10, 5, null, 20, 10);
		Sound("ButtonClick");
	}

	// Seen from above: the plane, the four sides of the track, the wrong-way zone between 8 and 1,
	// and the checkpoints, each higher than what lies under it.
	static void Tracing(string track) {
		CameraDown();
		// Engine.Cast keeps the nearest box that a ray enters, so a ray from above over a
		// checkpoint hits MeetPoints before the track and the plane beneath it.
		Box(Make("BackGround", 10, 0, 6, null, "BackGround"), 20, 0.1f, 12);
		// The track is 2 wide: the bottom side covers z 1 to 3 over x 1 to 19, the right side x 17
		// to 19 over z 1 to 11, and the top and left sides mirror them.
		Box(Make("Track", 10, 0.1f, 2, null, "RaceTrack"), 18, 0.1f, 2);
		Box(Make("Track", 18, 0.1f, 6, null, "RaceTrack"), 2, 0.1f, 10);
		Box(Make("Track", 10, 0.1f, 10, null, "RaceTrack"), 18, 0.1f, 2);
		Box(Make("Track", 2, 0.1f, 6, null, "RaceTrack"), 2, 0.1f, 10);
		// Covers x 6 to 9.2, ending just short of checkpoint 1's box at x 9.5 to 10.5, so the
		// start at x 10 lies outside the zone.
		Box(Make("WrongWay", 7.6f, 0.2f, 2, null, "WrongDirection"), 3.2f, 0.1f, 2);
		for (int i = 0; i < 8; i++)
			Box(Make((i + 1).ToString(), Checkpoints[i].x, 0.3f, Checkpoints[i].z, null, "MeetPoints"), 1, 0.1f, 1);
		Make<TheDataStack>("DataStack", 0, 0, 0, null, "DataStack");
		// The pen and the car both start on checkpoint 1, at x 10 and z 2.
		TraceMaker2 pen = Make<TraceMaker2>("Pen", 10, 0.5f, 2);
		// The trail rides on the pen, so its spline records where the pen goes; the car is handed
		// the same trail.
		pen.MySpline = pen.gameObject.AddComponent<SplineTrailRenderer>();
		pen.DrawSound = Sound("DrawSound");
		pen.WarningSign = Make("WarningSign", 10, 1, 6);
		Make<TextMesh>("New Text", 10, 1, 6, pen.WarningSign);
		pen.WarnBoard = Make<TextMesh>("WarnBoard", 10, 1, 7).gameObject;
		// The bar and the buttons stand in a column at x 22, to the right of the plane's x 0 to
		// 20; their z sets how high they are on the screen.
		iGUIProgressBar bar = Make<iGUIProgressBar>("ProgressBar", 22, 1, 10);
		pen.ProgressBar = bar.gameObject;
		pen.ConfirmButton = Box(Panel("ConfirmButton", 22, 1, 2, "Confirm"), 2, 0.1f, 2);
		Box(Panel("RedrawButton", 22, 1, 5, "Redraw"), 2, 0.1f, 2);
		Sound("ButtonClick");
		Player car = Panel("Car", 10, 0.5f, 2, "Car").AddComponent<Player>();
		car.trailReference = pen.MySpline;
		car.speed = 4;
		car.anim = car.gameObject.AddComponent<Animation>();
		pen.Car = car.gameObject;
		// City gets no iGUICode object.
		if (track == "Dirt") {
			iGUICode_TracingRoute_Dirt gui = Make<iGUICode_TracingRoute_Dirt>("iGUICode_TracingRoute_Dirt");
			gui.progressBar1 = bar;
			gui.root1 = Make<iGUIRoot>("iGUIRoot");
		} else if (track == "F1") {
			iGUICode_TracingRoute_F1 gui = Make<iGUICode_TracingRoute_F1>("iGUICode_TracingRoute_F1");
			gui.progressBar1 = bar;
			gui.root1 = Make<iGUIRoot>("iGUIRoot");
		} else if (track == "Snow") {
			iGUICode_TracingRoute_Snow gui = Make<iGUICode_TracingRoute_Snow>("iGUICode_TracingRoute_Snow");
			gui.progressBar1 = bar;
			gui.root1 = Make<iGUIRoot>("iGUIRoot");
		}
	}

	// An opponent's path: two laps through the checkpoints, its number times 0.3 in from them, with
	// a point every quarter unit along it, as a traced route has.
	static List<Vector3> Path(int number) {
		List<Vector3> path = new List<Vector3>();
		Vector3[] corners = new Vector3[17];
		// Corner 16 is checkpoint 1 again, so the 16 sides close the second lap.
		for (int i = 0; i <= 16; i++)
			corners[i] = Checkpoints[i % 8] + (new Vector3(10, 0, 6) - Checkpoints[i % 8]).normalized * 0.3f * number;
		for (int i = 0; i < 16; i++)
			for (float along = 0; along < Vector3.Distance(corners[i], corners[i + 1]); along += 0.25f)
				path.Add(corners[i] + (corners[i + 1] - corners[i]).normalized * along);
		// Each side leaves out its end point, so the last corner is added here.
		path.Add(corners[16]);
		return path;
	}

	static void Race(string track) {
		CameraDown();
		GamePlaySceneManager manager = Make<GamePlaySceneManager>("GameSceneManager", 0, 0, 0, null, "GameSceneManager");
		manager.ThreeTwoOneBoard = Panel("ThreeTwoOneBoard", 10, 2, 6, "Blank");
		manager.ThreeTwoOne = Textures("ThreeTwoOne", 4);
		GameObject end = Make("EndDest", 12, 0.5f, 1);
		// A box 0.5 on each side, placed at checkpoint 1.
		PlayerCarScript player = Box(Panel("MyPlayer", 10, 0.5f, 2, "Blank"), 0.5f, 0.5f, 0.5f).AddComponent<PlayerCarScript>();
		player.gameObject.tag = "MyOwnCar";
		// Every car draws on the same art.
		Texture[] cars = Textures("Car", 4), leftSUV = Textures("LeftSUV", 3), rightSUV = Textures("RightSUV", 3);
		Texture[] leftF1 = Textures("LeftF1", 3), rightF1 = Textures("RightF1", 3), leftMoto = Textures("LeftMoto", 3), rightMoto = Textures("RightMoto", 3);
		player.Cars = cars;
		player.LeftAnim_SUV = leftSUV;
		player.RightAnim_SUV = rightSUV;
		player.LeftAnim_F1 = leftF1;
		player.RightAnim_F1 = rightF1;
		player.LeftAnim_Moto = leftMoto;
		player.RightAnim_Moto = rightMoto;
		player.CarMusic = Sound("CarMusic");
		player.DriftMusic = Sound("DriftMusic");
		player.EndDest = end;
		player.EcoboostButton = Box(Panel("EcoBoostButton", 22, 1, 2, "EcoBoost"), 2, 0.1f, 2);
		player.ABSButton = Box(Panel("ABSButton", 22, 1, 5, "ABS"), 2, 0.1f, 2);
		player.TractionButton = Box(Panel("TractionButton", 22, 1, 8, "Traction"), 2, 0.1f, 2);
		AIData data = Make<AIData>("AIData");
		// Slot 0 stays null, so the index matches the opponent number and the number in the field
		// name.
		List<Vector3>[] paths = new List<Vector3>[5];
		for (int n = 1; n <= 4; n++) {
			paths[n] = Path(n);
			foreach (string name in Tracks)
				typeof(AIData).GetField("AIData" + n + "_" + name).SetValue(data, paths[n]);
		}
		for (int n = 1; n <= 3; n++) {
			// Only opponents 1 to 3 are made, each starting on the first point of its own path, so
			// path 4 is only stored in AIData. Opponent 2, for example, starts at (10, 0.5, 2.6).
			AIPlayer opponent = Box(Panel("Opponent" + n, paths[n][0].x, 0.5f, paths[n][0].z, "Blank"), 0.5f, 0.5f, 0.5f).AddComponent<AIPlayer>();
			opponent.Manager = manager.gameObject;
			opponent.AIDataSource = data;
			opponent.Cars = cars;
			opponent.LeftAnim = leftSUV;
			opponent.RightAnim = rightSUV;
			opponent.LeftAnim_F1 = leftF1;
			opponent.RightAnim_F1 = rightF1;
			opponent.LeftAnim_Moto = leftMoto;
			opponent.RightAnim_Moto = rightMoto;
			opponent.CarMusic = Sound("CarMusic" + n);
			opponent.DriftMusic = Sound("DriftMusic" + n);
			opponent.EndDest = end;
			opponent.Go = true;
		}
		for (int i = 1; i <= 4; i++)
			Box(Make("ABS" + i, Checkpoints[2 * i - 1].x, 0.5f, Checkpoints[2 * i - 1].z, null, "ABSCollider"), 2, 2, 2);
		// At the middle of the top side, where checkpoint 5 lies.
		Box(Make("Traction", 10, 0.5f, 10, null, "TractionCollider"), 2, 2, 2);
		Make<FPSCounter>("FPSCounter");
		Make<PivotRotation>("Pivot", 10, 0, 6).rotationSpeed = 30;
	}

	static void Results() {
		Camera2D();
		RankingManager results = Make<RankingManager>("RankingManager");
		results.YouFinished = Make<TextMesh>("YouFinished", 10, 9);
		results.MyPlace = Picture("MyPlace", 2, 7);
		results.RankObjects = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Ranks 1 to 4 go down from y 7 in steps of 1.5, each with a RankText child to its
			// right at x 12.
			results.RankObjects[i] = Picture("Rank" + (i + 1), 10, 7 - 1.5f * i);
			Make<TextMesh>("RankText", 12, 7 - 1.5f * i, 0, results.RankObjects[i]);
		}
		results.Finish2 = new Texture { name = "Finish2" };
		results.HighScores2 = new Texture { name = "HighScores2" };
		results.Restart2 = new Texture { name = "Restart2" };
		string[] buttons = { "FinishButton", "HighScoresButton", "RestartButton" };
		for (int i = 0; i < 3; i++)
			Panel(buttons[i], 4 + 6 * i, 1, 0, buttons[i].Replace("Button", "")).AddComponent<BoxCollider2D>().size = new Vector2(4, 1.5f);
	}
}
