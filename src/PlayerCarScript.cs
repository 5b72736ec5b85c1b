/*
 * Moves the player's car along a recorded trail that Start takes from the TheDataStack component
 * on the DataStack-tagged object. Each frame Update eases toward the current point by Speed,
 * advances past points within 0.2 units, and reloads Speed from the recorded speed list. Taps on
 * three on-screen buttons and contact with ABS and traction colliders switch CarSpeedState.
 * SpeedChanges turns that state into a small step on Speed. At the last point the car reports its
 * run time to an Android Java class when one exists, tells the scene manager it finished, and
 * glides to EndDest.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml.Serialization;

public class PlayerCarScript : MonoBehaviour {
	
	public GameObject Manager;
	private float TimeCount;
	public SpeedState CarSpeedState;
	public Texture[] Cars;
	private AndroidJavaClass jc;
	public GameObject CarMusic;
	public GameObject DriftMusic;
	public Texture[] LeftAnim_SUV;
	public Texture[] RightAnim_SUV;
	public Texture[] LeftAnim_F1;
	public Texture[] RightAnim_F1;
	public Texture[] LeftAnim_Moto;
	public Texture[] RightAnim_Moto;
	/// <summary>
	/// The order fixes the integers compared with the MyCarState value in Awake: 0 City, 1 F1, 2
	/// Dirt, 3 Snow.
	/// </summary>
	private enum CarState{City,F1,Dirt,Snow}
	public enum SpeedState{MyRealSpeed,SpeedUpABS,SpeedDownABS,SpeedUpTrac,SpeedDownTrac,EcoBoost}
	/// <summary>
	/// The order fixes the integers stored under MyCarColorState and decoded by SendMeColor.
	/// </summary>
	private enum CarColorState {Red,White,Green,Yellow}
	public float Speed;
	private List<Vector3> myPoints;
	private List<float> mySpeeds;
	private float RealSpeed ;
	private float MaximumSpeed;
	private float MinimumSpeedTrac;
	private float MinimumSpeedABS;
	
	public bool Go;
	
	public GameObject EndDest;
	private bool Drift;
	private float TimeWait;
	private float TimePassed;
	private int ABSIdx;
	private float DriftMinSpeed;
	private float Acce;
	private int Index;
	private int LeftAnimIndex;
	private int RightAnimIndex;
	public TextMesh textout;
	private GameObject DataManager;
	private float LastSpeed;
	private int MyCarTexture;
	/// <summary>
	/// Overwritten in Awake from PlayerPrefs, which returns 0 (Red) when the key is missing.
	/// </summary>
	private int MyCarColor = (int)CarColorState.White;
	public GameObject EcoboostButton;
	/// <summary>
	/// Each power value tops out at 255 and sets its button's alpha as value/255. A press spends
	/// 50, and ChangeButtonColor refills it.
	/// </summary>
	private float Power_Ecoboost = 255;
	public GameObject ABSButton;
	private float Power_ABS = 255;
	public GameObject TractionButton;
	private float Power_Traction = 255;
	
	
	
	
	/// <summary>
	/// Values outside the four states fall through to white.
	/// </summary>
	Color SendMeColor(int ColorState){
		if(ColorState == (int)CarColorState.White){
			return new Color(1,1,1);
		}else if(ColorState == (int)CarColorState.Red){
			return new Color(.7f,0,0);
		}else if(ColorState == (int)CarColorState.Green){
			return new Color(0,.42f,.02f);
		}else if(ColorState == (int)CarColorState.Yellow){
			return new Color(.56f,.6f,0);
		}
		return Color.white;
	}
	
	void Awake(){
		
		MyCarColor = PlayerPrefs.GetInt("MyCarColorState");
		MyCarTexture = PlayerPrefs.GetInt("MyCarState");
		// Cars is indexed by the saved choice, so it needs an entry for every value stored under
		// MyCarState.
		renderer.material.mainTexture = Cars[MyCarTexture];
		
			// The drift animations read LeftAnim_SUV and RightAnim_SUV. City takes the Moto
			// frames, F1 the F1 frames, and Dirt and Snow keep the SUV frames.
			if(MyCarTexture == (int)CarState.City){
				LeftAnim_SUV = LeftAnim_Moto;
				RightAnim_SUV = RightAnim_Moto;
			}else if(MyCarTexture == (int)CarState.F1){
				LeftAnim_SUV = LeftAnim_F1;
				RightAnim_SUV = RightAnim_F1;
			}
		
		renderer.material.color = SendMeColor(MyCarColor);
	
		DataManager = GameObject.FindGameObjectWithTag("DataStack");
		
		myPoints = new List<Vector3>();
		mySpeeds = new List<float>();
	}
	
	void Start(){
		
		
		// jc stays null on other platforms, and Update checks that before reporting a time.
		if(Application.platform == RuntimePlatform.Android)
            jc = new AndroidJavaClass("com.lormera.tracerace.MainActivity");
		
		Manager = GameObject.FindGameObjectWithTag("GameSceneManager");
	
		
		myPoints = DataManager.GetComponent<TheDataStack>().TrailPositions;
		mySpeeds = DataManager.GetComponent<TheDataStack>().TrailSpeeds;
		
		CarSpeedState = SpeedState.MyRealSpeed;
		// Speed is a Lerp fraction; the first frame replaces 0.1 with a value from mySpeeds.
		Speed = .1f;
		LeftAnimIndex = 0;
		RightAnimIndex = 0;
		Drift = false;
		RealSpeed = Speed;
		MaximumSpeed = .3f;
		MinimumSpeedTrac = .05f;
		MinimumSpeedABS = .05f;
		Go = true;
		Acce = .0001f;
		DriftMinSpeed = .05f;
		ABSIdx = 0;
	}
	
	/// <summary>
	/// Same as AIPlayer.Load: default(T) for a missing key, otherwise the ASCII string
	/// XML-deserialized.
	/// </summary>
	public static T Load<T>(string name){
		if (!PlayerPrefs.HasKey (name))
						return default(T);
		var serializer = new XmlSerializer (typeof(T));
		using (var reader = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(PlayerPrefs.GetString(name)))) {
						return (T)serializer.Deserialize (reader);
				}
	}
	
	void Update () {
		
		
		if(Go){
			TimePassed += Time.deltaTime;	
			if(!CarMusic.audio.isPlaying){
			}
			
			Vector3 PossitionEnd = new Vector3(myPoints[Index].x,transform.position.y,myPoints[Index].z);
			
			if(Drift){
				
				if(ABSIdx == 1 || ABSIdx == 3){
					PossitionEnd += Vector3.forward*.1f;
					PossitionEnd += Vector3.right*.05f;
				}
				if(ABSIdx == 2 || ABSIdx == 4){
					PossitionEnd += Vector3.forward*-.1f;
					PossitionEnd += Vector3.right*-.05f;
				}
			}
			
			
			
			// Uses the Speed left by last frame's SpeedChanges as the share of the gap closed this
			// frame.
			transform.position = Vector3.Lerp(transform.position,PossitionEnd,Speed);
			float distance = Vector3.Distance(transform.position,PossitionEnd);
			if(distance < .2f){
				if(Drift){
					Quaternion RotateTo1 = Quaternion.LookRotation(PossitionEnd - transform.position);
					try{	
						// When Index+15 runs past the end of myPoints, the indexer throws and the
						// catch faces the current point.
						RotateTo1 = Quaternion.LookRotation(new Vector3(myPoints[(Index+15)].x,transform.position.y,myPoints[(Index+15)].z) - new Vector3(transform.position.x,transform.position.y,transform.position.z));
					}catch{
						RotateTo1 = Quaternion.LookRotation(new Vector3(myPoints[(Index)].x,transform.position.y,myPoints[(Index)].z) - new Vector3(transform.position.x,transform.position.y,transform.position.z));
					}
					transform.rotation = Quaternion.Slerp(transform.rotation,RotateTo1,Time.deltaTime * 20);
				}else if(!Drift){
					Quaternion RotateTo = Quaternion.LookRotation(PossitionEnd - new Vector3(transform.position.x,transform.position.y,transform.position.z));
					transform.rotation = Quaternion.Slerp(transform.rotation,RotateTo,Time.deltaTime * 20);
				}
				Index++;
				
			}
			
			// Twice the recorded speed at the new Index, so 0.04 recorded gives 0.08. Past the end
			// of mySpeeds the indexer throws and the last value is reused. LastSpeed is stored
			// before SpeedChanges runs.
			try{
				Speed =  mySpeeds[Index] * 2;
				LastSpeed = Speed;
			}catch {
				Speed = LastSpeed;
			}
			
			
			
			// ClickControls runs first, so a tap's new state steps Speed in the same frame. The
			// next reload replaces that step, so steps shift the recorded speed once rather than
			// accumulating.
			ClickControls();
			SpeedChanges();
		}
		
		// Checked even when Go is false, so the glide to EndDest continues on every frame after
		// the finish.
		if(Index == myPoints.Count - 1){
			Go = false;
			  // TimeWait is 0 only on the first finishing frame, so the report and GameEndFunc
			  // happen once.
			  if(TimeWait == 0){
				if(jc != null){
						// Time counts only while Go was set. Track index 0 to 3 maps to LEVEL_1 to
						// LEVEL_4, and any other value sends nothing.
						int milliseconds= (int)(TimePassed * 1000);
				  		 int x = PlayerPrefs.GetInt("MyTrackState"); 
						  if(x == 0)
				  			jc.CallStatic("pushAccomplishments",milliseconds,"LEVEL_1");
						 	 else  if(x == 1)
					  			jc.CallStatic("pushAccomplishments",milliseconds,"LEVEL_2");
							  else  if(x == 2)
					  			jc.CallStatic("pushAccomplishments",milliseconds,"LEVEL_3");
				  			else  if(x == 3)
					  			jc.CallStatic("pushAccomplishments",milliseconds,"LEVEL_4");
				}
				// The manager adds the name to RankList if absent, and it loads FinalScene three
				// seconds after the list holds four names.
				Manager.SendMessage("GameEndFunc",gameObject.name,SendMessageOptions.DontRequireReceiver);
			  }
			TimeWait += Time.deltaTime;
			
			Vector3 Target = new Vector3(EndDest.transform.position.x,transform.position.y,EndDest.transform.position.z);
			// Each frame moves a third of LastSpeed's share toward EndDest, keeping the car's
			// height.
			transform.position = Vector3.Lerp(transform.position,Target,LastSpeed/3);
		}
		
		  
		
	}
	
	/// <summary>
	/// A step applies only if the result stays past its limit. With MinimumSpeedABS 0.05, a Speed
	/// of 0.0505 is left alone because 0.0495 is not above 0.05. Speed-up steps must stay under
	/// MaximumSpeed 0.3.
	/// </summary>
	void SpeedChanges(){
		if(CarSpeedState == SpeedState.MyRealSpeed){
			
		}else if(CarSpeedState == SpeedState.SpeedDownTrac){
			if(Speed - .002f > MinimumSpeedTrac){
				Speed -=.002f;
			}
			
		}else if(CarSpeedState == SpeedState.SpeedUpTrac){
			if(Speed + .007 < MaximumSpeed){
				Speed+=.007f;
			}
			
		}else if(CarSpeedState == SpeedState.SpeedDownABS){
			if(Speed - .001f > MinimumSpeedABS){
				Speed -= .001f;
			}
			
		}else if(CarSpeedState == SpeedState.SpeedUpABS){
			if(Speed + .008f < MaximumSpeed){
				Speed+=.008f;
			}
			
		}else if(CarSpeedState == SpeedState.EcoBoost){
			if(Speed + .005f < MaximumSpeed){
				Speed+=.005f;
			}
		}
		
	}
	
	/// <summary>
	/// Each power value below 255 refills every call, by 0.25 for EcoBoost and 0.1 for ABS and
	/// Traction, and snaps to 255 once within 1 of it. From 205, EcoBoost takes 196 calls to reach
	/// 254; ABS takes 490.
	/// </summary>
	void ChangeButtonColor(){
		if(Power_Ecoboost < 255){
			if(255 - Power_Ecoboost <= 1){
				Power_Ecoboost = 255;
			}else if(255 - Power_Ecoboost > 1){
				Power_Ecoboost += .25f;
			}
			EcoboostButton.renderer.material.color =  new Color(1,1,1,Power_Ecoboost/255);
		}
		if(Power_ABS < 255){
			if(255 - Power_ABS <= 1){
				Power_ABS = 255;
			}else if(255 - Power_ABS > 1){
				Power_ABS += .1f;
			}
			ABSButton.renderer.material.color =  new Color(1,1,1,Power_ABS/255);
		}
		if(Power_Traction < 255){
			if(255 - Power_Traction <= 1){
				Power_Traction = 255;
			}else if(255 - Power_Traction > 1){
				Power_Traction += .1f;
			}
			TractionButton.renderer.material.color =  new Color(1,1,1,Power_Traction/255);
		}
		
		
	}
	/// <summary>
	/// Raycasts 200 units from the pointer, and only a press acts. EcoBoost works only from
	/// MyRealSpeed, ABS only while SpeedDownABS, and Traction only while SpeedDownTrac. Power drops
	/// by 50 only while above 110, so from 255 it goes 205, 155, 105 and then stays. The state
	/// still changes on each valid press.
	/// </summary>
	void ClickControls(){
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit,200)) 
		{
			if(Input.GetMouseButtonDown(0)){
			if(hit.collider.gameObject.name == "EcoBoostButton")
			{
			if(CarSpeedState == SpeedState.MyRealSpeed){
				CarSpeedState = SpeedState.EcoBoost;
				if(Power_Ecoboost > 110){
					Power_Ecoboost -= 50;
					EcoboostButton.renderer.material.color =  new Color(1,1,1,Power_Ecoboost/255);
				}
				
			}
			
			}
			
			else if(hit.collider.gameObject.name == "ABSButton")
			{
			if(CarSpeedState == SpeedState.SpeedDownABS){
				CarSpeedState = SpeedState.SpeedUpABS;
				if(Power_ABS > 110){
					Power_ABS -= 50;
					ABSButton.renderer.material.color =  new Color(1,1,1,Power_ABS/255);
				}
			}
			
			}
			
			else if(hit.collider.gameObject.name == "TractionButton")
			{
			if(CarSpeedState == SpeedState.SpeedDownTrac){
				CarSpeedState = SpeedState.SpeedUpTrac;
				if(Power_Traction > 110){
					Power_Traction -= 50;
					TractionButton.renderer.material.color =  new Color(1,1,1,Power_Traction/255);
				}
			}
			
			}
		}
		}
		
		
		// Runs whether or not the ray hit, so the buttons refill every frame while Go is set.
		ChangeButtonColor();
	}
	
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.name == "StepUp"){
			transform.position = new Vector3(transform.position.x,transform.position.y + .2f,transform.position.z);		
		}else if(other.gameObject.name == "StepDown"){
			transform.position = new Vector3(transform.position.x,transform.position.y - .2f,transform.position.z);	
		}
		// Drift and its animation start only at DriftMinSpeed or above. The slowdown state is set
		// regardless, replacing EcoBoost too, unless SpeedUpABS is already active.
		if(other.gameObject.tag == "ABSCollider"){
			if(Speed >= DriftMinSpeed){
				Drift = true;
				if(other.gameObject.name == "ABS1"){
														ABSIdx = 1;
														InvokeRepeating("LeftAnimFunc",0.1f,.1f);													
													}else if(other.gameObject.name == "ABS2"){
														ABSIdx = 2;	
														InvokeRepeating("RightAnimFunc",0.1f,.1f);													
														
													}else if(other.gameObject.name == "ABS3"){
														ABSIdx = 3;
														InvokeRepeating("LeftAnimFunc",0.1f,.1f);													
														
													}else if(other.gameObject.name == "ABS4"){
														ABSIdx = 4;
														InvokeRepeating("RightAnimFunc",0.1f,.1f);
													}	
			}
				if(CarSpeedState != SpeedState.SpeedUpABS){
					CarSpeedState = SpeedState.SpeedDownABS;
				}
				
			}else if(other.gameObject.tag == "TractionCollider"){
				
				if(CarSpeedState != SpeedState.SpeedUpTrac){
					CarSpeedState = SpeedState.SpeedDownTrac;
				}
			}
		
	}
	
	/// <summary>
	/// Leaving either collider restores MyRealSpeed, which also ends any SpeedUp or EcoBoost state.
	/// </summary>
	void OnCollisionExit(Collision collisionInfo) {
		if(collisionInfo.gameObject.tag == "ABSCollider"){
			Drift = false;
			CarSpeedState = SpeedState.MyRealSpeed;
		}else if(collisionInfo.gameObject.tag == "TractionCollider"){
			CarSpeedState = SpeedState.MyRealSpeed;
		}
	}
	
	/// <summary>
	/// Shows one frame per 0.1 s call from the array chosen in Awake. After the last frame the
	/// index resets and CancelInvoke stops every Invoke on this component, so the animation plays
	/// once per entry.
	/// </summary>
	void LeftAnimFunc(){
		if(!DriftMusic.audio.isPlaying){
			DriftMusic.audio.Play();	
		}
		renderer.material.mainTexture = LeftAnim_SUV[LeftAnimIndex];
		if(LeftAnimIndex == LeftAnim_SUV.Length - 1){
			LeftAnimIndex = 0;	
			CancelInvoke();
		}else if(LeftAnimIndex < LeftAnim_SUV.Length - 1){
			LeftAnimIndex++;
		}
	}
	
	void RightAnimFunc(){
		if(!DriftMusic.audio.isPlaying){
			DriftMusic.audio.Play();	
		}
		renderer.material.mainTexture = RightAnim_SUV[RightAnimIndex];
		if(RightAnimIndex == RightAnim_SUV.Length - 1){
			RightAnimIndex = 0;
			CancelInvoke();
		}else if(RightAnimIndex < RightAnim_SUV.Length - 1){
			RightAnimIndex++;
		}
	}
	
	
	
	void OnCollisionStay(Collision collisionInfo) {
		if(collisionInfo.gameObject.tag == "ABSCollider"){
		}else if(collisionInfo.gameObject.tag == "TractionCollider"){
		}
	}
	
	
}
