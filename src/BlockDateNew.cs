/*
 * Serializable layout data for one map block: its roads, building and item placements stored as an
 * index plus position and rotation, player wall placements, lists of GameObjects kept for those
 * placements, and limits on AI and car counts.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class BlockDateNew
{

    public RoadInfoNew[] roadList;
    public BuildingInfo[] buildingList;
    public List<GameObject> enableBuildingList;
    public BuildingInfo[] itemList;
    public List<GameObject> enableItemList;
    public int aiRateIndex;
    public int maxAINum;
    public int maxCarNum;
	
	public PlayerWallInfo[] playerWall;
	
	public List<GameObject> enablePlayerWallList;

}

[System.Serializable]
public class PlayerWallInfo
{
	public Vector3 position;
	public Vector3 rotation;
}

[System.Serializable]
public class BuildingInfo
{
    public int index;
    public Vector3 position;
    public Vector3 rotation;
}
