/*
 * Serializable data holders for a car's attribute values and upgrade prices, with default array
 * sizes of three and four.
 */
using UnityEngine;

[System.Serializable]
public class CarAttributeData
{
	public singledata[] attaingeldata = new singledata[3];
	public pricelvdata[] uppricedata = new pricelvdata[3];
}

[System.Serializable]
public class singledata
{
	public int selfmax;
	public int addnum;
}
[System.Serializable]
public class pricelvdata
{
	public int[] buytype = new int[4];
	public int[] coin = new int[4];
	public int[] gem = new int[4];
}
