using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

public class GamePlaySceneManager : MonoBehaviour {
	
	public GameObject ThreeTwoOneBoard,CarPlayerPrefab,TempSpawnPoint;
	private GameObject CarPlayer;
	private Vector3 SinglePlayerspawnpoint;
	private bool GameOn;
	public List<string> RankList;
	public Texture[] ThreeTwoOne;
	private float TimeWait;
	
	// Use this for initialization
	void Start () {
		// The manager survives the scene change, so RankList is still there in FinalScene.
		DontDestroyOnLoad(gameObject);
		RankList = new List<string>();
		CarPlayer = GameObject.FindGameObjectWithTag("MyOwnCar");
		StartCoroutine(StartNow(3));
	}
	
	/// <summary>
	/// Shows ThreeTwoOne[x] for one second and counts down to 0, then lets the player go.
	/// StartNow(3) shows four textures over four seconds, so the array needs more than x entries.
	/// </summary>
	IEnumerator StartNow(int x){
		if(x >= 1){
			ThreeTwoOneBoard.renderer.material.mainTexture = ThreeTwoOne[x];
			x--;
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(StartNow(x)); 
		}else if(x == 0){
			ThreeTwoOneBoard.renderer.material.mainTexture = ThreeTwoOne[x];
			yield return new WaitForSeconds(1);
			ThreeTwoOneBoard.SetActive(false);
			CarPlayer.GetComponent<PlayerCarScript>().Go = true;
			GameOn = true;
			StopCoroutine("StartNow");
		}
		
	}

	// Update is called once per frame
	void Update () {
		
		// Four entrants, the player and three opponents. Three seconds after the last one
		// finishes, the results scene loads once; the manager then only keeps RankList for it.
		if(RankList.Count == 4){
			TimeWait += Time.deltaTime;
			if(TimeWait > 3f){
				Application.LoadLevel("FinalScene");
				enabled = false;
			}
		}
		
	}
	
	/// <summary>
	/// Insertion order is finishing order. Repeat reports from the same car are ignored.
	/// </summary>
	public void GameEndFunc(string name){
		if(!RankList.Contains(name)){
			RankList.Add(name);
		}
	}
	
	public static void Save<T>(string name, T instance)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream())
        {
            xmlSerializer.Serialize(stream, instance);
            // Stored as ASCII to match Load. Characters outside ASCII do not survive the round
            // trip.
            PlayerPrefs.SetString(name, System.Text.Encoding.ASCII.GetString(stream.ToArray()));
        }
    }
	
}
