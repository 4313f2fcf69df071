/*
 * Returns waypoints in a repeating cycle, each shifted up to one unit on x and z, y zeroed.
 */
using UnityEngine;
[System.Serializable]
public class AIWayPointsCtl   {

	public WayPoints wayPoints;
	int index;
	public Vector3 GetPoint()
	{
		Vector3 res=wayPoints.points[index].position;
		index=(index+1)%wayPoints.length;
		
		res=new Vector3(res.x+Random.Range(-1f,1f),0,res.z+Random.Range(-1f,1f));
		return res;
		
	}
	

}
