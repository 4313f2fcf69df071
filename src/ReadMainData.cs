/*
 * Copies numbers from comma-separated text tables into the referenced achievement, car, task,
 * price and level objects: each reader loads a table through InitArray, then reads cells at rows
 * and columns computed from its loop counters, so each table must match the strides used here.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReadMainData : ReadTXT {

	public bool runflag;

	public string achifilename;
	public string carinfoname;
	public string taskname;
	public string pricename;
	public string levelexpname;

	public AchievementController achicon;
	public ModeUIcontroller Carupdata;
	public PlayerPrefsController ppfc;
	public taskdatacontroller taskdatacon;
	public ModeUIcontroller garagepricedata;

	public void readachi()
	{
		InitArray(achifilename);
		for(int a=0;a<8;a++)
		{
			for(int b=0;b<3;b++)
			{
				// Rows 1 to 24 hold eight achievements times three tiers, e.g. a=2, b=1 reads row
				// 8.
				achicon.achievementoneitem[a].levelstar[b].totalnum = GetInt(a*3+b+1,4);
				achicon.achievementoneitem[a].levelstar[b].rewardflag = GetInt(a*3+b+1,5);
				achicon.achievementoneitem[a].levelstar[b].rewardnum = GetInt(a*3+b+1,6);
			}
		}
	}

	public void readcarinfo()
	{
		InitArray(carinfoname);

		for(int a=0;a<8;a++)
		{
			for(int b=0;b<3;b++)
			{
				// Each car owns a block of five rows: car a=1 uses rows 6 to 8.
				Carupdata.cardata[a].attaingeldata[b].addnum = GetInt(a*5+b+1,3);
				Carupdata.cardata[a].attaingeldata[b].selfmax = GetInt(a*5+b+1,4);
			}
			ppfc.initialspeed[a] = GetInt(a*5+1,2);
			ppfc.initialacc[a] = GetInt(a*5+2,2);
			ppfc.initialsteerangle[a] = GetInt(a*5+3,2);
		}
	}

	public void readtaskdata()
	{
		InitArray(taskname);
		for(int a=0;a<15;a++)
		{
			// Tasks sit one per row, in rows 2 to 16.
			taskdatacon.unlocklevel[a] = GetInt(a+2,15);
			taskdatacon.tasktextdata[a].energy =GetInt(a+2,16);
			taskdatacon.tasktextdata[a].goodscores =GetFloat(a+2,17);
			taskdatacon.tasktextdata[a].perfectscores =GetFloat(a+2,18);
			taskdatacon.tasktextdata[a].failexp =GetInt(a+2,19);
			taskdatacon.tasktextdata[a].failcash =GetInt(a+2,20);
			taskdatacon.tasktextdata[a].goodexp =GetInt(a+2,21);
			taskdatacon.tasktextdata[a].goodcash =GetInt(a+2,22);
			taskdatacon.tasktextdata[a].excellentexp =GetInt(a+2,23);
			taskdatacon.tasktextdata[a].excellentcash =GetInt(a+2,24);
			
		}

	}

	public void readGaragePricedata()
	{
		// The three readers below do not load a table themselves, so they depend on this load
		// running first.
		InitArray(pricename);
		readcarprice();
		ReadColorPrice();
		ReadCarUpgradePrice();


	}

	public void readcarprice()
	{
		for(int a=0;a<8;a++)
		{
			garagepricedata.carprice[a].unlocklevel = GetInt(a*4+1,1);
			garagepricedata.carprice[a].buytype = GetInt(a*4+1,2);
			garagepricedata.carprice[a].coin = GetInt(a*4+1,3);
			garagepricedata.carprice[a].gem = GetInt(a*4+1,4);
		}
	}

	public void readlevel_exp()
	{
		InitArray(levelexpname);
		for(int a=0;a<24;a++)
		{
			Carupdata.LevelExp[a] = GetInt(a+1,1);
		}
	}

	public void ReadColorPrice()
	{
		for(int a=0;a<8;a++)
		{
			// Only colour slots 1 to 5 are filled; b=1 reads columns 14 to 16 of the car's first
			// row.
			for(int b=1;b<6;b++)
			{
				garagepricedata.carcolorsdata[a].colorprice[b].buytype = GetInt(a*4+1,11+b*3);
				garagepricedata.carcolorsdata[a].colorprice[b].coin = GetInt(a*4+1,12+b*3);
				garagepricedata.carcolorsdata[a].colorprice[b].gem = GetInt(a*4+1,13+b*3);
			}
		}
	
	}

	public void ReadCarUpgradePrice()
	{
		for(int a=0;a<8;a++)
		{
			for(int b=0;b<3;b++)
			{
				for (int c=0;c<4;c++)
				{
					// Row steps through the four steps c, columns through the upgrades b: car 1,
					// upgrade 2, step 3 reads row 8, columns 11 to 13.
					garagepricedata.cardata[a].uppricedata[b].buytype[c] = GetInt(a*4+1+c, b*3+5);
					garagepricedata.cardata[a].uppricedata[b].coin[c] = GetInt(a*4+1+c, b*3+6);
					garagepricedata.cardata[a].uppricedata[b].gem[c] = GetInt(a*4+1+c, b*3+7);
				}

			}
		}
	
	}

}
