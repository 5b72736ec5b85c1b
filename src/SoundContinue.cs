using UnityEngine;

/// <summary>
/// Background music that survives scene loads.
/// </summary>
public class SoundContinue : MonoBehaviour {

    public GameObject Menu_Sound;
    public GameObject GamePlaySound;
    // Set in Start; a copy that comes with a newly loaded menu scene has not started yet.
    private bool Started;

	// Use this for initialization
	void Start () {
        Started = true;
        DontDestroyOnLoad(this.gameObject);

        if(Application.loadedLevelName == "1_MainMenu") {
            Menu_Sound.audio.Play();
            GamePlaySound.audio.Stop();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnLevelWasLoaded(int level) {
        // A copy arrives with each menu scene; the copy that has already started destroys the
        // other, so only the one that plays is kept.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("BackGroundSound");
        if(objs.Length > 1 && Started) {
            Destroy(objs[0] == gameObject ? objs[1] : objs[0]);
        }

        string LevelName = Application.loadedLevelName;

        // Playback restarts only when the wanted track is not already playing, so music carries
        // across scenes without a gap.
        if(LevelName.StartsWith("GamePlay")) {
            if(!GamePlaySound.audio.isPlaying) {
                Menu_Sound.audio.Stop();
                GamePlaySound.audio.Play();
            }
        }else {
            if(!Menu_Sound.audio.isPlaying) {
                Menu_Sound.audio.Play();
                GamePlaySound.audio.Stop();
            }
        }
    }
}
