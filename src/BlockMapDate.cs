using UnityEngine;
using System.Collections.Generic;

public class BlockMapDate : MonoBehaviour{
	
	public List<BlockLine> blockLine;			//block date list	
	public int startX;							//map left corner x
	public int startY;							//map left corner y
	public int endX;							//map right corner x
	public int endY;							//map right corner y

	/// <summary>
	/// Blocks are 100 units square: x 350, z 120 with start 50, 20 gives column 3, row 1.
	/// </summary>
	public BlockDate GetBlockDate(Vector3 pos){			//get date of block by pos
		int xx = ((int)pos.x - startX)/100;
		int yy = ((int)pos.z - startY)/100;
		return blockLine[yy].blockLine[xx];
	}
}
