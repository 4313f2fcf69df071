/*
 * Shared array of RoadInfoNew roads; only the first instance to run Awake becomes the static
 * instance.
 */
using UnityEngine;

public class roadInfoListNew : MonoBehaviour {

	public static roadInfoListNew instance;

	public RoadInfoNew[] roadList;						//Road List

	void Awake () {
		if (instance == null) {
			instance = this;
		}
	}

}
