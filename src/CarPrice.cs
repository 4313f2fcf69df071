/*
 * Serializable record of a car's unlock level and purchase cost fields.
 */
using UnityEngine;
[System.Serializable]
public class CarPrice
{
	public int unlocklevel;
	public int buytype;
	public int coin;
	public int gem;
}
