/*
 * Sets up a computer-driven racer from saved player choices: Awake picks its body texture and turn
 * animation frames from the saved car and keeps the shared trail speed list, then Start picks its
 * waypoint list for the saved track. Awake runs before any Start, so both lists are in place
 * before the racer moves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public partial class AIPlayer : MonoBehaviour
{
    public GameObject Manager;
    public SpeedState CarSpeedState;
    public GameObject CarMusic;
    public GameObject DriftMusic;
    public Texture[] LeftAnim;
    public Texture[] RightAnim;
    public Texture[] LeftAnim_F1;
    public Texture[] RightAnim_F1;
    public Texture[] LeftAnim_Moto;
    public Texture[] RightAnim_Moto;

    [HideInInspector]
    public float Speed = 0.0f;
    public AIData AIDataSource;
    private List<Vector3> myPoints;
    private List<float> mySpeeds;
    public Texture[] Cars;
    private float RealSpeed;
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
    private int Index = 0;
    private int LeftAnimIndex;
    private int RightAnimIndex;
    private int Laps = 0;
    public TextMesh textout;
    private Vector3[] PointArr;
    private GameObject DataManager;
    private float LastSpeed = 0.0f;
    void Awake()
    {
        int MyCarTexture = PlayerPrefs.GetInt("MyCarState");
        // The saved car number indexes Cars directly, so Cars needs more entries than that number
        // or this line throws.
        renderer.material.mainTexture = Cars[MyCarTexture];
        // Car 0 takes the motorbike frames and car 1 the F1 frames; any other car keeps the
        // LeftAnim and RightAnim set in the Inspector.
        if (MyCarTexture == 0)
        {
            LeftAnim = LeftAnim_Moto;
            RightAnim = RightAnim_Moto;
        }
        else if (MyCarTexture == 1)
        {
            LeftAnim = LeftAnim_F1;
            RightAnim = RightAnim_F1;
        }

        DataManager = GameObject.FindGameObjectWithTag("DataStack");
       // This is the same list object, so changes made through the data stack show up here.
       mySpeeds = DataManager.GetComponent<TheDataStack>().TrailSpeeds;
    }
    void Start()
    {
        // Once every Awake has run: the path of this opponent's number (its name's last digit) on the chosen track.
        Dictionary<string, List<Vector3>>[] VecDics = { AIDataSource.VecDic1, AIDataSource.VecDic2, AIDataSource.VecDic3, AIDataSource.VecDic4 };
        string[] TrackNames = { "City", "F1", "Dirt", "Snow" };
        // For example, an object named AI3 with track 1 reads VecDic3["F1"]; a last character
        // other than 1 to 4 throws.
        myPoints = VecDics[int.Parse(gameObject.name.Substring(gameObject.name.Length - 1)) - 1][TrackNames[PlayerPrefs.GetInt("MyTrackState")]];
    }
}
