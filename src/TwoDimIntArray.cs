/*
 * One row of ints; an array of these forms a serializable two-dimensional table.
 */
using UnityEngine;

[System.Serializable]
public class TwoDimIntArray 
{

	public int[] line;
	
	
}
