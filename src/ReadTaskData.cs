/*
 * In edit mode, ticking runFlag copies distance and expected-distance figures from one task table
 * into four mode controllers, and the flag is cleared first so the copy runs once per tick.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReadTaskData : ReadTXT {

	public bool runFlag;
	public string fileName;
	public ExpressModeController Expinstance;
	public UberModeController Uberinstance;
	public TaxiModeController Taxiinstance;
	public TakeoutModeController Takeinstance;

	void Update () 
	{
		if(runFlag)
		{
			runFlag = false;
			// 赋值数据
			ReadExpFile();
			// ReadUberFile and ReadTakeoutFile do not call InitArray, so they rely on the table
			// loaded by the reads before them; this order matters.
			ReadUberFile();
			ReadTaxiFile();
			ReadTakeoutFile();
		
		
		
		}
	}

	public void ReadExpFile()
	{
		InitArray(fileName);
		// Fills distance[0..3] from row 7, columns 3 to 6, since readrow always starts at column
		// 3.
		readrow(Expinstance.exptaskleveldata[0].distance , 7 , 4);
		readrow(Expinstance.exptaskleveldata[1].distance , 8 , 6);
		readrow(Expinstance.exptaskleveldata[2].distance , 9 , 8);
		readrow(Expinstance.exptaskleveldata[3].distance , 10 , 8);
		readrow(Expinstance.exptaskleveldata[4].distance , 11 , 10);
		for(int i = 0; i < 5; i++)
		{
			Expinstance.exptaskleveldata[i].expectdis = GetInt(i + 7 , 25);
		}
		
	}
	public void ReadUberFile()
	{
		for(int i = 0; i < 5; i++)
		{
			readrow(Uberinstance.ubertaskleveldata[i].distance , i + 12 , 4);
			Uberinstance.ubertaskleveldata[i].expectdis = GetInt(i + 12 , 25);
		}
	}
	public void ReadTaxiFile()
	{
		InitArray(fileName);
		for(int i = 0; i < 5; i++)
		{
			readrow(Taxiinstance.taxitaskleveldata[i].distance, i + 17, 2);
			readrow(Taxiinstance.ubertaskleveldata[i].distance , i + 12 , 4);
			Taxiinstance.ubertaskleveldata[i].expectdis = GetInt(i + 12 , 25);
		}
	}
	public void ReadTakeoutFile()
	{
		readrow(Takeinstance.takeouttaskleveldata[0].distance , 2 , 4);
		readrow(Takeinstance.takeouttaskleveldata[1].distance , 3 , 6);
		readrow(Takeinstance.takeouttaskleveldata[2].distance , 4 , 8);
		readrow(Takeinstance.takeouttaskleveldata[3].distance , 5 , 8);
		readrow(Takeinstance.takeouttaskleveldata[4].distance , 6 , 10);

		for(int i = 0; i < 5; i++)
		{
			// Column 25 holds the expected distance for rows 2 to 6.
			Takeinstance.takeouttaskleveldata[i].expectdis = GetInt(i + 2 , 25);
		}
	}

	/// <summary>
	/// data needs at least num slots, or the write throws IndexOutOfRangeException.
	/// </summary>
	public void readrow(float[] data , int row , int num)
	{
		for(int i = 0; i < num  ; i++)
		{
			data[i] = GetFloat(row , i + 3);
		}
	}
}
