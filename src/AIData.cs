/*
 * Collects sixteen serialized point lists, four numbered sets for each of the tracks "City",
 * "Dirt", "F1" and "Snow", and in Awake groups them into four dictionaries keyed by track name.
 * Code that reads the dictionaries must wait until Awake has run, since they are null before then.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class AIData : MonoBehaviour {
    /// <summary>
    /// The digit in each list name picks its dictionary, so AIData1_* go into VecDic1 and AIData4_*
    /// into VecDic4.
    /// </summary>
    public List<Vector3> AIData1_City;
    public List<Vector3> AIData2_City;
    public List<Vector3> AIData3_City;
    public List<Vector3> AIData4_City;
    public List<Vector3> AIData1_Dirt;
    public List<Vector3> AIData2_Dirt;
    public List<Vector3> AIData3_Dirt;
    public List<Vector3> AIData4_Dirt;
    public List<Vector3> AIData1_F1;
    public List<Vector3> AIData2_F1;
    public List<Vector3> AIData3_F1;
    public List<Vector3> AIData4_F1;
    public List<Vector3> AIData1_Snow;
    public List<Vector3> AIData2_Snow;
    public List<Vector3> AIData3_Snow;
    public List<Vector3> AIData4_Snow;
    /// <summary>
    /// Unity does not serialize Dictionary fields, so Awake fills these at runtime from the lists above, keyed by track name.
    /// </summary>
    public Dictionary<string, List<Vector3>> VecDic1;
    public Dictionary<string, List<Vector3>> VecDic2;
    public Dictionary<string, List<Vector3>> VecDic3;
    public Dictionary<string, List<Vector3>> VecDic4;
    /// <summary>
    /// Each list is stored by reference, so later edits to a list also show through its dictionary
    /// entry. Keys use the default ordinal comparer, so "city" would miss.
    /// </summary>
    void Awake()
    {
        VecDic1 = new Dictionary<string, List<Vector3>> { { "City", AIData1_City }, { "F1", AIData1_F1 }, { "Dirt", AIData1_Dirt }, { "Snow", AIData1_Snow } };
        VecDic2 = new Dictionary<string, List<Vector3>> { { "City", AIData2_City }, { "F1", AIData2_F1 }, { "Dirt", AIData2_Dirt }, { "Snow", AIData2_Snow } };
        VecDic3 = new Dictionary<string, List<Vector3>> { { "City", AIData3_City }, { "F1", AIData3_F1 }, { "Dirt", AIData3_Dirt }, { "Snow", AIData3_Snow } };
        VecDic4 = new Dictionary<string, List<Vector3>> { { "City", AIData4_City }, { "F1", AIData4_F1 }, { "Dirt", AIData4_Dirt }, { "Snow", AIData4_Snow } };
    }
}
