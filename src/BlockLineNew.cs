/*
 * One row of map blocks, serialized as an array of BlockDateNew entries.
 */
using UnityEngine;
[System.Serializable]
public class BlockLineNew {
	public BlockDateNew[] blockLine;
}
