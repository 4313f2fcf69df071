/*
 * One row of map blocks, serialized as a list of BlockDate entries.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class BlockLine {
	public List<BlockDate> blockLine;
}
