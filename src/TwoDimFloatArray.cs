/*
 * One row of floats; an array of these forms a serializable two-dimensional table.
 */
using UnityEngine;

[System.Serializable]
public class TwoDimFloatArray
{
	
	public float[] line;
	
	
}
