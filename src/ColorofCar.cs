/*
 * Serializable car color list alongside an array of color purchase cost records.
 */
using UnityEngine;

[System.Serializable]
public class ColorsofCar {
	public Color[] carcolors ;
	public ColorPrice[] colorprice;
}

[System.Serializable]
public class ColorPrice
{
	public int buytype;
	public int coin;
	public int gem;
}
