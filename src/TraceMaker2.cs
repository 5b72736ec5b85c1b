/*
 * Records a route the player draws with mouse or touch over a race track and passes it to
 * TheDataStack. Drawing starts only from the collider named 1. While the button is held and the
 * pointer moves, the object follows the pointer, and each frame over the track or a numbered
 * checkpoint adds an offset point plus a speed taken from a progress bar that ProgressBarUpdate
 * refreshes from pointer travel. Checkpoint numbers build MyPathString, and returning to 1 after
 * 12345678 completes a lap, which is repeated Laps times into the final lists and shown with a
 * confirm button. The warning state drives the sign text and, through SubmitChanges, clears the
 * trail on a wrong direction; releasing early or pressing redraw calls Reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Xml.Serialization;
using System.Text;
using iGUI;
using System.Linq;

public class TraceMaker2 : MonoBehaviour {

	/// <summary>
	/// Added to every recorded point, lifting the trail 0.02 units above the pointer's projected
	/// position.
	/// </summary>
	public Vector3 trailOffset = new Vector3(0, 0.02f, 0);
	public WarningState MyWarningState;
	public DrawState MyDrawState;
	/// <summary>
	/// Read from PlayerPrefs key MyLapState in Start; each recorded lap is copied this many times
	/// into the final lists.
	/// </summary>
	private int Laps;
	/// <summary>
	/// Set to 1 in Start and only read in the lap-complete check, where a lap counts only while it
	/// does not exceed Laps.
	/// </summary>
	public int LapCounter = 0;

	public SplineTrailRenderer MySpline;
	public GameObject DrawSound;
	public GameObject WarningSign,WarnBoard;
	private TextMesh WarningBoardText;
	public GameObject ProgressBar,Car;
	public GameObject ConfirmButton;
	
	/// <summary>
	/// Temp lists collect the points and speeds of the current drawing; Final lists hold the
	/// Laps-fold repetition handed to TheDataStack.
	/// </summary>
	private List<Vector3> TrailPositionsFinal;
	private List<Vector3> TrailPostitonsTemp;
	private List<float> SpeedPointFinal;
	private List<float> SpeedPointTemp;
	/// <summary>
	/// Ranges from 0 to 0.18 and is refreshed every 0.25 s by ProgressBarUpdate.
	/// </summary>
	private float SpeedFromProgressBar;
	
	private GameObject DataManager;
	/// <summary>
	/// Set once the warning state is WrongDirection, after which SubmitChanges clears the spline
	/// once more than 0.7 s have accumulated.
	/// </summary>
	private bool DisableTrail = false;
	/// <summary>
	/// Digits of the numbered checkpoints in the order first crossed, or the markers OutSide or
	/// Wrong.
	/// </summary>
	private string MyPathString;
	/// <summary>
	/// StartPosition is where Reset returns the object; StartPos2 is the previous sample point used
	/// by ProgressBarUpdate.
	/// </summary>
	private Vector3 StartPosition,StartPos2;
	private bool LapComplete = false;
	
	/// <summary>
	/// mouseDif is the screen-space pointer movement since the previous frame; a zero oldMousePos
	/// is treated as having no previous sample, so the first difference is zero.
	/// </summary>
	private Vector2 oldMousePos = Vector2.zero;
	private Vector2 curMousePos = Vector2.zero;
	private Vector2 mouseDif = Vector2.zero;
	private Vector3 GlobalPos;
	private float WrongTime=0f;
	public TextMesh warn;
	private float TimeWait;
	
	public enum DrawState
	{
		Drawing,NotDrawing,PlayerMoving,Reset,DrawNextLap
	}

	public enum WarningState
	{
		OutOfTrack,WrongDirection,Valid,Invalid,NoWarning,DrawFromHere
	}

	private void Start () {
		DataManager = GameObject.FindGameObjectWithTag ("DataStack");
		ConfirmButton.SetActive(false);
		LapComplete = false;
		Laps = PlayerPrefs.GetInt ("MyLapState");
		LapCounter = 1;
		MyDrawState = DrawState.NotDrawing;
		MyWarningState = WarningState.DrawFromHere;
		WarningBoardText = WarnBoard.GetComponent<TextMesh>();
		TrailPositionsFinal = new List<Vector3>();
		TrailPostitonsTemp = new List<Vector3>();	
		
		SpeedPointFinal = new List<float>();
		SpeedPointTemp = new List<float>();
		DisableTrail = false;
		MyPathString = String.Empty;
		WrongTime = 0f;
		StartPosition = gameObject.transform.position;
		StartPos2 = gameObject.transform.position;

	}
	
	private void Update () {

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("2_Select");
		}

		// The confirm button opens ButtonTutorial after recording the origin in FromButton; the
		// redraw button resets the drawing.
		if (Input.GetMouseButtonDown (0)) {
			Ray GlobalRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit GlobalHit;
			if(Physics.Raycast(GlobalRay,out GlobalHit,200f))
			{
				if(GlobalHit.collider.name == "ConfirmButton")
				{
					GameObject.Find("ButtonClick").audio.Play();

					PlayerPrefs.SetString("FromButton","Tracemark");
					Application.LoadLevel("ButtonTutorial");
				}

				if(GlobalHit.collider.name == "RedrawButton")
				{
					GameObject.Find("ButtonClick").audio.Play();
					
					Reset();
				}
			}
		}

		// Mirrors the warning state onto the sign; Valid switches to PlayerMoving, which stops a
		// button release from resetting the drawing.
		if(MyWarningState == WarningState.Invalid)
		{
			WarningSign.SetActive(true);
			WarningSign.transform.Find("New Text").GetComponent<TextMesh>().text = "Invalid Path";
		}
		else if(MyWarningState == WarningState.NoWarning || MyWarningState == WarningState.DrawFromHere)
		{
			WarningSign.SetActive(false);
		}
		else if(MyWarningState == WarningState.OutOfTrack)
		{
			WarningSign.SetActive(true);
			WarningSign.transform.Find("New Text").GetComponent<TextMesh>().text = "Out of Track";
		}
		else if(MyWarningState == WarningState.Valid)//valid
		{
			MyDrawState = DrawState.PlayerMoving;
		}
		else if(MyWarningState == WarningState.WrongDirection)
		{
			WarningSign.SetActive(true);
			WarningSign.transform.Find("New Text").GetComponent<TextMesh>().text = "Wrong Direction";
		}
		
		// The pointer is projected to world space, replaced by the first touch when there is one,
		// and flattened to this object's height.
		GlobalPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if(Input.touches.Length >0)
		{
			GlobalPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		}
		GlobalPos = new Vector3(GlobalPos.x,gameObject.transform.position.y,GlobalPos.z);
		
		ProgressBarUpdate();
		
		curMousePos = Input.mousePosition;
		if(oldMousePos == Vector2.zero)
			oldMousePos = Input.mousePosition;
		mouseDif = oldMousePos-curMousePos;
		oldMousePos = Input.mousePosition;
		
		WarningBoardText.text = MyPathString;
		
		Ray myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit myHit;
		if(Physics.Raycast(myRay,out myHit,200f))
		{
			// Pressing on the collider named 1 is the only way to begin drawing; pressing on the
			// track, a checkpoint or the background instead sets DrawFromHere.
			if(myHit.collider.name == "1")
			{
				if(Input.GetMouseButtonDown(0) && MyDrawState == DrawState.NotDrawing)
				{

					MyDrawState = DrawState.Drawing;
					MyWarningState = WarningState.NoWarning;
				}	
			}
			//If drawing starts from somewhere other than the start point
			else if(myHit.collider.tag == "RaceTrack" || myHit.collider.tag == "MeetPoints" || myHit.collider.tag == "BackGround")
			{
				if(MyDrawState == DrawState.NotDrawing && Input.GetMouseButtonDown(0))
				{
					MyWarningState = WarningState.DrawFromHere;
				}
			}
			
			// Points are recorded only while the button is held and the pointer actually moved
			// this frame.
			if(MyDrawState == DrawState.Drawing && Input.GetMouseButton(0))
			{
				if(mouseDif.x != 0 || mouseDif.y != 0)
				{
					
					gameObject.transform.position = GlobalPos;
					
					int checkVal;
					
					// Non-numeric collider names leave checkVal at 0, so only colliders named with
					// positive numbers count as checkpoints.
					int.TryParse(myHit.collider.name, out checkVal);
					
					
					if(!(DrawSound.audio.isPlaying))
					{
						DrawSound.audio.Play();
					}

					// Points are recorded over the track, over any numbered collider, or over a
					// WrongDirection collider once all eight checkpoints are in the path.
					if (myHit.collider.tag == "RaceTrack" || checkVal > 0 || (myHit.collider.tag == "WrongDirection" && MyPathString=="12345678"))
					{
						
						Vector3 temp = GlobalPos + trailOffset;
						TrailPostitonsTemp.Add(temp);
						
						// A bar value of 20 or less records a fixed speed of 0.05 instead of the
						// sampled speed, which is at most 0.036 there.
						if(ProgressBar.GetComponent<iGUIProgressBar>().value > 20) 
						{
							SpeedPointTemp.Add(SpeedFromProgressBar);
						}
						else if(ProgressBar.GetComponent<iGUIProgressBar>().value <= 20)
						{
							SpeedPointTemp.Add(0.05f);
						}
						
						if(checkVal > 0)
						{
							// A checkpoint not yet in the path is appended once, and revisits
							// leave the string unchanged; for example, crossing 1, 2, 2, 3 gives
							// 123.
							if(MyPathString.IndexOf(""+checkVal) < 0)
							{
								MyPathString += ""+checkVal;
							}
							else if(MyPathString.IndexOf(""+checkVal) >= 0)
							{
								// Revisits are only judged while the path is no longer than the
								// number of MeetPoints-tagged objects, or after an OutSide marker.
								if(MyPathString.Length <= GameObject.FindGameObjectsWithTag("MeetPoints").Length || MyPathString.IndexOf("OutSide") >= 0)
								{
									if(MyPathString.Length>1)
									{
										// Reaching 1 again after 12345678 finishes a lap: the path
										// clears and LapComplete triggers the copy below;
										// returning to 1 with any other non-empty path marks it
										// Invalid.
										if(checkVal == 1 && MyPathString == "12345678")
										{
											
											if(LapCounter<=Laps)
											{
												MyPathString = String.Empty;
												LapComplete = true;
											}

										}
										else if(checkVal == 1 && MyPathString != "12345678" && MyPathString != String.Empty)
										{
											
											//Invalid
											MyWarningState = WarningState.Invalid;
										}
									}
								}
							}
						}
					}
					else if(myHit.collider.tag=="BackGround")
					{
						// Leaving the track replaces the path with OutSide unless a
						// wrong-direction warning is already set.
						if(MyWarningState != WarningState.WrongDirection)
						{
							//Out Of Track
							MyPathString = "OutSide";
							MyWarningState = WarningState.OutOfTrack;
						}

					}
					else if(myHit.collider.tag=="WrongDirection" && MyPathString.Length == 1)
					{
						//Wrong Direction
						MyPathString = "Wrong";
						// Reached when a WrongDirection collider is entered with exactly one
						// checkpoint crossed; SubmitChanges then clears the spline after 0.7 s.
						MyWarningState = WarningState.WrongDirection;
					}
				}
				
			}
			
			
		}
		
		if(MyDrawState == DrawState.Reset)
		{
			
			//TrailRenderer Reset
			
			Reset();
		}

		// Releasing the button before the path is accepted discards the whole attempt.
		if(Input.GetMouseButtonUp(0) && MyDrawState != DrawState.PlayerMoving)
		{
			Reset();
		}


		// Example: 40 recorded points with Laps of 3 give 120 final points, the lap repeated three
		// times in order; the speeds are repeated the same way.
		if(LapComplete == true)
		{

			Debug.Log(TrailPostitonsTemp.Count+" "+SpeedPointTemp.Count);

			int count = SpeedPointTemp.Count;
			for(int j=1; j<=Laps; j++)
			{
				for(int i=0; i<count ; i++)
				{
					SpeedPointFinal.Add(SpeedPointTemp[i]);
				}
			}

			count = TrailPostitonsTemp.Count;
			for(int j=1; j<=Laps; j++)
			{
				for(int i=0; i<count ; i++)
				{
					TrailPositionsFinal.Add(TrailPostitonsTemp[i]);
				}
			}


			
			Debug.Log("Final"+TrailPositionsFinal.Count+" "+SpeedPointFinal.Count);

			// After the hand-off, the Valid state makes the warning checks switch to PlayerMoving.
			DataManager.GetComponent<TheDataStack>().TrailPositions = TrailPositionsFinal;
			DataManager.GetComponent<TheDataStack>().TrailSpeeds = SpeedPointFinal;
			MyWarningState = WarningState.Valid;
			ConfirmButton.SetActive(true);

			LapComplete = false;
		}

		SubmitChanges();
	}
	
	/// <summary>
	/// Serializes instance to XML and stores the bytes, read as ASCII text, in PlayerPrefs under
	/// name.
	/// </summary>
	public static void Save<T>(string name, T instance)
	{
		XmlSerializer ser = new XmlSerializer(typeof(T));
		using(MemoryStream m = new MemoryStream()){
			ser.Serialize(m, instance);
			PlayerPrefs.SetString(name, Encoding.ASCII.GetString(m.ToArray()));
		}
	}

	/// <summary>
	/// Returns to the pre-drawing state: lists emptied, path cleared, object back at StartPosition,
	/// trail spline cleared and confirm button hidden.
	/// </summary>
	private void Reset()
	{
		TrailPostitonsTemp.Clear();
		TrailPositionsFinal.Clear();
		ConfirmButton.SetActive(false);
		SpeedPointTemp.Clear();
		SpeedPointFinal.Clear();
		MyPathString = String.Empty;
		MyDrawState = DrawState.NotDrawing;
		MyWarningState = WarningState.DrawFromHere;
		gameObject.transform.position = StartPosition;
		WrongTime = 0f;
		DisableTrail = false;
		MySpline.Clear();
	
	}
	/// <summary>
	/// Runs at the end of every Update; while DisableTrail is set it accumulates time and clears
	/// the spline on each frame after 0.7 s.
	/// </summary>
	private void SubmitChanges()
	{
		if(MyWarningState == WarningState.DrawFromHere)
		{
			
		}
		else if(MyWarningState == WarningState.Invalid)
		{
			WarningSign.SetActive(true);
			WarningSign.transform.Find("New Text").GetComponent<TextMesh>().text = "Invalid Path";
		}
		else if(MyWarningState == WarningState.NoWarning)
		{
			WarningSign.SetActive(false);
		}
		else if(MyWarningState == WarningState.OutOfTrack)
		{
		}
		else if(MyWarningState == WarningState.Valid)//valid
		{
			MyDrawState = DrawState.PlayerMoving;
		}
		else if(MyWarningState == WarningState.WrongDirection)
		{
			DisableTrail = true;
		}
		
		if(DisableTrail == true)
		{
			WrongTime+= Time.deltaTime;
			if(WrongTime > 0.7f)
				MySpline.Clear();
		}
		
	}
	
	/// <summary>
	/// Every 0.25 s of accumulated time, measures x plus z travel since the previous sample, halves
	/// it, caps it at 1, shows it as a bar value from 0 to 100, and stores it times 0.18 as the
	/// drawing speed.
	/// </summary>
	private void ProgressBarUpdate()
	{
		TimeWait += Time.deltaTime;
		if(TimeWait > 0.25f)
		{
			
			
			Vector3 CurPos = gameObject.transform.position;
			
			
			Vector3 YAxis = new Vector3(Mathf.Abs(CurPos.x-StartPos2.x),GlobalPos.y,Mathf.Abs(CurPos.z-StartPos2.z));
			
			
			float temp = YAxis.x + YAxis.z;
			
			
			// Example: moving 0.6 in x and 0.2 in z gives 0.4, a bar value of 40, and a speed and
			// bar scale of 0.072.
			float edit = temp/2;
			
			if(edit > 1.0f)
			{
				edit = 1.0f;
			}
			
			ProgressBar.GetComponent<iGUIProgressBar>().value = (edit)*100;
			
			edit*=0.18f;
			
			SpeedFromProgressBar = edit;
			
			// The bar's x scale takes the scaled speed, not the 0 to 1 fraction.
			ProgressBar.transform.localScale = new Vector3(edit,ProgressBar.transform.localScale.y,ProgressBar.transform.localScale.z);
			StartPos2 = gameObject.transform.position;
			
			TimeWait = 0f;
		}
		
	}

}
