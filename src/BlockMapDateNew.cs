using UnityEngine;

/// <summary>
/// The map cut into 100-unit blocks (rows along z, columns along x), over BlockDateNew.
/// </summary>
public class BlockMapDateNew : MonoBehaviour
{

	public BlockLineNew[] blockLine;			//block date rows
	public int startX;							//map left corner x
	public int startY;							//map left corner y
	public int endX;							//map right corner x
	public int endY;							//map right corner y

	/// <summary>
	/// Blocks are 100 units square: x 350, z 120 with start 50, 20 gives column 3, row 1. A
	/// position off the map gives null.
	/// </summary>
	public BlockDateNew GetBlockDate(Vector3 pos){			//get date of block by pos
		if (pos.x < startX || pos.z < startY) {
			return null;
		}
		int xx = ((int)pos.x - startX)/100;
		int yy = ((int)pos.z - startY)/100;
		if (blockLine == null || yy >= blockLine.Length || blockLine[yy] == null || blockLine[yy].blockLine == null || xx >= blockLine[yy].blockLine.Length) {
			return null;
		}
		return blockLine[yy].blockLine[xx];
	}
}
