/*
 * Component holding an inspector-assigned list of RoadInfo road components.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoadInfoList : MonoBehaviour {

    public List<RoadInfo> roadInfoList;

}
