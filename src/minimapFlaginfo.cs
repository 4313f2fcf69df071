/*
 * Holds the road point that a tap on this minimap flag routes to.
 */
using UnityEngine;

public class minimapFlaginfo : MonoBehaviour {

	public RoadPointNew CurNearPoint;
}
