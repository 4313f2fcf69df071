/*
 * Loads a text asset from Resources/TXTDATA, splits it into lines on carriage returns and each
 * line on commas, and parses single cells as int or float for subclasses.
 */
using UnityEngine;

public class ReadTXT : MonoBehaviour {

	public string[][] array;

	public void InitArray(string fileName)
	{
		TextAsset ta = Resources.Load("TXTDATA/" + fileName) as TextAsset; 
		string[] fileData = ta.text.Split('\r');
		array = new string[fileData.Length][];
		for(int i = 0;i < fileData.Length;i++)
		{
			array[i] = fileData[i].Split(',');
		}
	}

	public int GetInt(int i,int j)
	{
		return int.Parse(array[i][j]);
	}

	public float GetFloat(int i,int j)
	{
		return float.Parse(array[i][j]);
	}
	
	public void PrintArray(int i,int j)
	{
		print(i + "," + j + " : " + array[i][j]);
	}


}
