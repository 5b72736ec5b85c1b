using System.Collections.Generic;
using UnityEngine;

public partial class AIData : MonoBehaviour {
    /// <summary>
    /// Unity serializes these public lists, so their contents come from the Inspector or scene data
    /// rather than code; renaming a field drops any values already saved under the old name.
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
    /// Unity does not serialize Dictionary fields, so these stay null unless filled at runtime.
    /// </summary>
    public Dictionary<string, List<Vector3>> VecDic1;
    public Dictionary<string, List<Vector3>> VecDic2;
    public Dictionary<string, List<Vector3>> VecDic3;
    public Dictionary<string, List<Vector3>> VecDic4;
}
