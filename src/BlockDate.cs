/*
 * Serializable data for one map block: its roads and the transforms used as car positions.
 */
using UnityEngine;
using System.Collections.Generic;
    [System.Serializable]
public class BlockDate{

    public List<RoadInfo> roadList;
    public List<Transform> carPos;

}
