/*
 * Drives an opponent car along the trail points in myPoints, once per frame while Go is set.
 * Update sets a Lerp fraction from the player car's Speed, with ranges picked by the last digit of
 * this object's name. It eases toward the current point and advances Index once within 0.2 units.
 * ABS and traction colliders switch CarSpeedState, and ABS ones can start a drift that shifts the
 * target and plays a texture animation. At the last index it reports its name to Manager once and
 * glides to EndDest.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml.Serialization;

public partial class AIPlayer : MonoBehaviour {
	
	public enum SpeedState{MyRealSpeed,SpeedUpABS,SpeedDownABS,SpeedUpTrac,SpeedDownTrac,EcoBoost}
	
	/// <summary>
	/// Returns default(T) for a missing key; otherwise it turns the stored string into ASCII bytes
	/// and XML-deserializes them, the reverse of GamePlaySceneManager.Save.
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
			
			// The target keeps the car's own height, so the Lerp moves it only in X and Z.
			Vector3 PossitionEnd = new Vector3(myPoints[Index].x,transform.position.y,myPoints[Index].z);
			
			// Drift offsets are in world axes: ABS1 and ABS3 shift the target 0.1 forward and 0.05
			// right, ABS2 and ABS4 the same amounts the other way.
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
			
			// Copied from the player's car every frame, so the opponent's pace follows the player
			// and replaces whatever SpeedChanges set last frame.
			Speed = GameObject.FindGameObjectWithTag("MyOwnCar").GetComponent<PlayerCarScript>().Speed;
			
			// Stays 0.05 when the name ends in none of 1, 2 or 3. For example, a name ending in 1
			// with Speed 0.07 draws from 0.06 to 0.14, and above 0.08 each opponent uses a fixed
			// range.
			float SpeedX = .05f;
			
			if(gameObject.name.EndsWith("1")){
				if(Speed > .08f){
					SpeedX = Random.Range(.08f,.2f);
				}else if(Speed > .0599f){
					SpeedX = Random.Range((Speed- .01f),(Speed + .07f));
				}else if(Speed > .02999f){
					SpeedX = Random.Range((Speed - .01f),(Speed + .05f));
				}else{
					SpeedX = Random.Range((Speed- .01f),(Speed + .04f));
				}
			}else  if(gameObject.name.EndsWith("2")){
				if(Speed > .08f){
					SpeedX = Random.Range(.06f,.09f);
				}else if(Speed > .0599f){
					SpeedX = Random.Range((Speed- .02f),(Speed + .06f));
				}else if(Speed > .02999f){
					SpeedX = Random.Range((Speed - .02f),(Speed + .04f));
				}else{
					SpeedX = Random.Range((Speed- .02f),(Speed + .02f));
				}
			}else  if(gameObject.name.EndsWith("3")){
				if(Speed > .08f){
					SpeedX = Random.Range(.06f,.1f);
				}else if(Speed > .0599f){
					SpeedX = Random.Range((Speed),(Speed + .03f));
				}else if(Speed > .02999f){
					SpeedX = Random.Range((Speed),(Speed + .02f));
				}else{
					SpeedX = Random.Range((Speed),(Speed + .01f));
				}
			}
			
			
			
			// SpeedX is the share of the remaining gap closed this frame, so 0.1 turns a 2-unit
			// gap into 1.8. LastSpeed keeps it for the finish glide.
			transform.position = Vector3.Lerp(transform.position,PossitionEnd,SpeedX);
			LastSpeed = SpeedX ;
			float distance = Vector3.Distance(transform.position,PossitionEnd);
			if(distance < .2f){
				if(Drift){
					Quaternion RotateTo1 = Quaternion.LookRotation(PossitionEnd - transform.position);
					try{	
						// If Index+15 is past the end of myPoints, the indexer throws and the
						// catch faces the current point instead.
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
			
			
			
			ClickControls();
			SpeedChanges();
		}
		
		// Checked even after Go is cleared, so the glide runs every frame. TimeWait is 0 only on
		// the first finishing frame, so GameEndFunc is sent once.
		if(Index == myPoints.Count - 1){
			Go = false;
			if(TimeWait == 0){
				Manager.SendMessage("GameEndFunc",gameObject.name,SendMessageOptions.DontRequireReceiver);
			}
			TimeWait += Time.deltaTime;
			
			Vector3 Target = new Vector3(EndDest.transform.position.x,transform.position.y,EndDest.transform.position.z);
			transform.position = Vector3.Lerp(transform.position,Target,LastSpeed/3);
		}
		
		  
		
	}
	
	void ClickControls(){
		
		
	}
	
	/// <summary>
	/// A step applies only when the result stays above the minimum or below MaximumSpeed. Acce is
	/// then added on every call, and the total is capped at MaximumSpeed.
	/// </summary>
	void SpeedChanges(){
		if(CarSpeedState == SpeedState.MyRealSpeed){
			
		}else if(CarSpeedState == SpeedState.SpeedDownTrac){
			if(Speed - .002f > MinimumSpeedTrac){
				Speed -=.002f;
			}
			
		}else if(CarSpeedState == SpeedState.SpeedUpTrac){
			if(Speed + .004 < MaximumSpeed){
				Speed+=.004f;
			}
			
		}else if(CarSpeedState == SpeedState.SpeedDownABS){
			if(Speed - .002f > MinimumSpeedABS){
				Speed -= .002f;
			}
			
		}else if(CarSpeedState == SpeedState.SpeedUpABS){
			if(Speed + .003f < MaximumSpeed){
				Speed+=.003f;
			}
			
		}else if(CarSpeedState == SpeedState.EcoBoost){
			if(Speed + .005f < MaximumSpeed){
				Speed+=.005f;
			}
		}
		
		Speed += Acce;
		
		if(Speed >= MaximumSpeed){
			Speed = MaximumSpeed; 	
		}
		
	}
	
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.name == "StepUp"){
			transform.position = new Vector3(transform.position.x,transform.position.y + .2f,transform.position.z);		
		}else if(other.gameObject.name == "StepDown"){
			transform.position = new Vector3(transform.position.x,transform.position.y - .2f,transform.position.z);	
		}
		// Random.Range(0,10) returns 0 to 9, and the five odd values pass, so the car reacts to
		// these colliders half the time. The step shifts above apply every time.
		if(Random.Range(0,10) % 2 != 0)
		{
			if(other.gameObject.tag == "ABSCollider"){
				// Below DriftMinSpeed the car only changes speed state. Each ABS name sets ABSIdx
				// for the offset and starts its animation every 0.1 s.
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
		
	}
	
	/// <summary>
	/// Leaving either collider restores MyRealSpeed; leaving an ABS one also ends the drift offset.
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
	/// Shows one frame per call. After the last frame, CancelInvoke stops every Invoke on this
	/// component, so each entry plays the animation once.
	/// </summary>
	void LeftAnimFunc(){
		if(!DriftMusic.audio.isPlaying){
			DriftMusic.audio.Play();	
		}
		renderer.material.mainTexture = LeftAnim[LeftAnimIndex];
		if(LeftAnimIndex == LeftAnim.Length - 1){
			LeftAnimIndex = 0;	
			CancelInvoke();
		}else if(LeftAnimIndex < LeftAnim.Length - 1){
			LeftAnimIndex++;
		}
	}
	
	void RightAnimFunc(){
		if(!DriftMusic.audio.isPlaying){
			DriftMusic.audio.Play();	
		}
		renderer.material.mainTexture = RightAnim[RightAnimIndex];
		if(RightAnimIndex == RightAnim.Length - 1){
			RightAnimIndex = 0;
			CancelInvoke();
		}else if(RightAnimIndex < RightAnim.Length - 1){
			RightAnimIndex++;
		}
	}
	
	
}
