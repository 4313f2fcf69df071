/*
 * Drives an eight-row achievement panel in which each row has three star levels, each with a
 * target count and a money or diamond reward. readachi copies the counters and per-star claim
 * flags from PlayerPrefsController, and showAchievement runs it only on its first call.
 * showAchievement then redraws every row through achievementinfoshow. A claim button click is
 * routed by the button's name to claimfun, which marks the next unclaimed star, pays its reward,
 * saves that one flag, redraws the row and logs an analytics event.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake only; OnDestroy clears it only when this object holds it.
	/// </summary>
	public static AchievementController instance;
	
	public AchievementItem[] achievementoneitem;
	/// <summary>
	/// One entry per achievement row; isalreward holds three flags, 1 meaning that star's reward
	/// was claimed and 0 meaning it is still open.
	/// </summary>
	private starisreward[] starreward=new starisreward[8];

	private int alldistance;//总距离
	private int alltakeoutnum;//外卖订单数
	private int alltakeouttasknum;//外卖任务数
	private int allexpressnum;//快递订单数
	private int allexpresstasknum;//快递任务数
	private int alltaskubernum;//Uber任务数
	private int allubertasknum;//Uber任务数
	private int alltaxitasknum;//Taxi任务数
	private int allcompletetasknum;//完成任务数
	
	public UILabel[] brieflabel;//简介
	public UISprite[] progressslider;//进度条
	public UILabel[] progresslabel;//进度条数委
	public UISprite[] rewardflag;//奖励标志
	public UILabel[] rewardnum;//奖励数量
	
	public GameObject[] rewardobj;
	public GameObject[] completeobj;
	public GameObject[] progressobj;
	public GameObject[] claimobj;
	
	public UIEventListener[] claimbtn;
	
	/// <summary>
	/// Cleared by showAchievement and set by any row whose current target is met but not yet
	/// claimed; claimfun redraws one row and never clears it.
	/// </summary>
	public bool ishavenotclaim=false;//有还没有领取奖励的任务
	
	void Awake(){
		if(instance==null){
			instance=this;
		}
		// Gives each row three claim flags, all 0, until readachi replaces the entries with the
		// saved ones.
		for(int i=0;i<8;i++){
			starreward[i].isalreward=new int[3];
		}
	}
	// Use this for initialization
	void Start () {
		initbtn();
	}
	void OnDestroy(){
		if(instance==this){
			instance=null;
		}
	}
	//注册按钮 
	public void initbtn(){
		// Assumes at least eight claim buttons are assigned; every one shares the same handler,
		// which tells them apart by name.
		for(int i=0;i<8;i++){
			claimbtn[i].onClick=OnClickclaimbtn;
		}
	}
	//从存档中读取各个任务的奖励信息
	bool isfirstcomein=false;
	/// <summary>
	/// Counters are copied here and nowhere else in this class, so later progress shows only after
	/// this runs again.
	/// </summary>
	public void readachi(){
		PlayerPrefsController.instance.readachievement();
		for(int i=0;i<8;i++){
			starreward[i]=PlayerPrefsController.instance.starreward[i];
		}
		alltaxitasknum=PlayerPrefsController.instance.alltaxitasknum;
		allubertasknum=PlayerPrefsController.instance.allubertasknum;
		allcompletetasknum=PlayerPrefsController.instance.allcompletetasknum;
		
		alldistance=PlayerPrefsController.instance.alldistance;
		alltakeoutnum=PlayerPrefsController.instance.alltakeoutnum;
		alltakeouttasknum=PlayerPrefsController.instance.alltakeouttasknum;
		allexpressnum=PlayerPrefsController.instance.allexpressnum;
		allexpresstasknum=PlayerPrefsController.instance.allexpresstasknum;
		alltaskubernum=PlayerPrefsController.instance.alltaskubernum;
	}
	/// <summary>
	/// Writes the claim flags back to PlayerPrefsController before asking it to persist them.
	/// </summary>
	public void saveachi(){
		for(int i=0;i<8;i++){
			PlayerPrefsController.instance.starreward[i]=starreward[i];
		}
		PlayerPrefsController.instance.saveachievement();
	}
	#region//点击任务奖励播发按钮
	public void OnClickclaimbtn(GameObject btn){
		// Only names "claimbtn0" to "claimbtn7" do anything; any other name is ignored.
		switch(btn.name){
		case "claimbtn0":
			claimfun(0);
			break;
		case "claimbtn1":
			claimfun(1);
			break;
		case "claimbtn2":
			claimfun(2);
			break;
		case "claimbtn3":
			claimfun(3);
			break;
		case "claimbtn4":
			claimfun(4);
			break;
		case "claimbtn5":
			claimfun(5);
			break;
		case "claimbtn6":
			claimfun(6);
			break;
		case "claimbtn7":
			claimfun(7);
			break;
		default:
			break;
		}
	}
	//领取任务点击奖励后执行的函数
	public void claimfun(int indexnum){
		MonoInstance<AudioController>.instance.play(AudioType.UI_BUY);//播放购买音效
		
		int starindex=0;
		// Stars are claimed in order, so the first 0 flag is the next star to pay; with flags
		// {1,0,0} starindex becomes 1.
		for(int i=0;i<3;i++){
			if(starreward[indexnum].isalreward[i]==0){
				starindex=i;
				break;
			}
		}
		// The flag is set before the row is redrawn, so achievementinfoshow already sees this star
		// as claimed and moves to the next target.
		starreward[indexnum].isalreward[starindex]=1;
		// rewardflag 0 pays money and flies the money effect from the star's position; any other
		// value pays diamonds.
		if(achievementoneitem[indexnum].levelstar[starindex].rewardflag==0){
			Curvemove.instance.startplay(true,achievementoneitem[indexnum].stars[starindex].transform.position);
			ModeUIcontroller.instance.moneyadd(achievementoneitem[indexnum].levelstar[starindex].rewardnum);
		}
		else{
			Curvemove.instance.startplay(false,achievementoneitem[indexnum].stars[starindex].transform.position);
			ModeUIcontroller.instance.diamondadd(achievementoneitem[indexnum].levelstar[starindex].rewardnum);
		}
		// Saves only this row and star, not the whole starreward array as saveachi does.
		PlayerPrefsController.instance.saveoneachievement(indexnum,starindex);
		// Each case repeats the counter and text of the matching line in showAchievement, so a
		// change to one row's text must be made in both places.
		switch(indexnum){
		case 0:
			achievementinfoshow(0,allcompletetasknum,"Finish any "," tasks,\nin the quest board.");
			break;
		case 1:
			achievementinfoshow(1,alltaxitasknum,"Take ","  passengers,\nin taxi mode.");
			break;
		case 2:
			achievementinfoshow(2,alltakeouttasknum,"Complete ","\nmeal delivery tasks.");
			break;
		case 3:
			achievementinfoshow(3,alltakeoutnum,"Delivery food \nfor "," persons.");
			break;
		case 4:
			achievementinfoshow(4,allexpresstasknum,"Finish ","\nexpress tasks.");
			break;
		case 5:
			achievementinfoshow(5,allexpressnum,"Send express \nfor "," persons.");
			break;
		case 6:
			achievementinfoshow(6,alltaskubernum,"Finish "," \nonline orders.");
			break;
		case 7:
			achievementinfoshow(7,alldistance,"Driving "," M,\nin the game.");
			break;
		default:
			break;
		}
		
		//统计任务
		Platform.flurryEvent_achievement(indexnum,starindex+1);
		
	}
	#endregion
	//ui界面进行显示 需要显示已经完成没有获取奖励的prefab
	public void showAchievement(){
		
		// Reset before the rows are redrawn so that it ends true only if some row has a reward
		// ready to claim.
		ishavenotclaim=false;
		if(isfirstcomein==false){
			readachi();
			isfirstcomein=true;
		}
		
		achievementinfoshow(0,allcompletetasknum,"Finish any "," tasks,\nin the quest board.");
		
		achievementinfoshow(1,alltaxitasknum,"Take ","  passengers,\nin taxi mode.");
		
		achievementinfoshow(2,alltakeouttasknum,"Complete ","\nmeal delivery tasks.");
		
		achievementinfoshow(3,alltakeoutnum,"Delivery food \nfor "," persons.");
		
		achievementinfoshow(4,allexpresstasknum,"Finish ","\nexpress tasks.");
		
		achievementinfoshow(5,allexpressnum,"Send express \nfor "," persons.");
		
		achievementinfoshow(6,alltaskubernum,"Finish "," \nonline orders.");
		
		achievementinfoshow(7,alldistance,"Driving "," M,\nin the game.");
		
	}
	//显示任务的函数
	public void achievementinfoshow(int itemnum,int allcomnum,string str1,string str2){
		// The flags are checked from the third star down, which relies on stars being claimed in
		// order; a claimed third star means the row is finished and shows only its complete
		// marker.
		if(starreward[itemnum].isalreward[2]==1){
			achievementoneitem[itemnum].stars[2].enabled=true;
			brieflabel[itemnum].text=str1+achievementoneitem[itemnum].levelstar[2].totalnum+str2;
			progressslider[itemnum].fillAmount=1.0f;
			progresslabel[itemnum].text=achievementoneitem[itemnum].levelstar[2].totalnum+"/"+achievementoneitem[itemnum].levelstar[2].totalnum;
			
			NGUITools.SetActive(rewardobj[itemnum],false);
			NGUITools.SetActive(completeobj[itemnum],true);
			NGUITools.SetActive(progressobj[itemnum],false);
			NGUITools.SetActive(claimobj[itemnum],false);
		}
		else{
			achievementoneitem[itemnum].stars[2].enabled=false;
			// Second star claimed: the row now aims at the third level's target and reward;
			// stars[0] is not changed on this path.
			if(starreward[itemnum].isalreward[1]==1){
				achievementoneitem[itemnum].stars[1].enabled=true;
				brieflabel[itemnum].text=str1+achievementoneitem[itemnum].levelstar[2].totalnum+str2;
				// With a counter of 30 and a target of 50 the bar fills to 0.6 and reads "30/50";
				// the 1.0f factor makes the division floating point, since integer division would
				// give 0.
				if(allcomnum<achievementoneitem[itemnum].levelstar[2].totalnum){
					progressslider[itemnum].fillAmount=1.0f*allcomnum/achievementoneitem[itemnum].levelstar[2].totalnum;
					progresslabel[itemnum].text=allcomnum+"/"+achievementoneitem[itemnum].levelstar[2].totalnum;
					
					NGUITools.SetActive(progressobj[itemnum],true);
					NGUITools.SetActive(claimobj[itemnum],false);
				}
				else{
					// A counter at or past the target is capped to a full bar and "target/target"
					// text, and the claim button replaces the progress bar.
					progressslider[itemnum].fillAmount=1.0f;
					progresslabel[itemnum].text=achievementoneitem[itemnum].levelstar[2].totalnum+"/"+achievementoneitem[itemnum].levelstar[2].totalnum;
					
					NGUITools.SetActive(progressobj[itemnum],false);
					NGUITools.SetActive(claimobj[itemnum],true);
					ishavenotclaim=true;
				}
				if(achievementoneitem[itemnum].levelstar[2].rewardflag==0){
					rewardflag[itemnum].spriteName="money";
				}
				else{
					rewardflag[itemnum].spriteName="diamond";
				}
				rewardnum[itemnum].text=""+achievementoneitem[itemnum].levelstar[2].rewardnum;
				NGUITools.SetActive(rewardobj[itemnum],true);
				NGUITools.SetActive(completeobj[itemnum],false);
			}
			else{
				achievementoneitem[itemnum].stars[1].enabled=false;
				// First star claimed: the same display runs against the second level's target.
				if(starreward[itemnum].isalreward[0]==1){
					achievementoneitem[itemnum].stars[0].enabled=true;
					brieflabel[itemnum].text=str1+achievementoneitem[itemnum].levelstar[1].totalnum+str2;
					if(allcomnum<achievementoneitem[itemnum].levelstar[1].totalnum){
						progressslider[itemnum].fillAmount=1.0f*allcomnum/achievementoneitem[itemnum].levelstar[1].totalnum;
						progresslabel[itemnum].text=allcomnum+"/"+achievementoneitem[itemnum].levelstar[1].totalnum;
						
						NGUITools.SetActive(progressobj[itemnum],true);
						NGUITools.SetActive(claimobj[itemnum],false);
					}
					else{
						progressslider[itemnum].fillAmount=1.0f;
						progresslabel[itemnum].text=achievementoneitem[itemnum].levelstar[1].totalnum+"/"+achievementoneitem[itemnum].levelstar[1].totalnum;
						
						NGUITools.SetActive(progressobj[itemnum],false);
						NGUITools.SetActive(claimobj[itemnum],true);
						ishavenotclaim=true;
					}
					if(achievementoneitem[itemnum].levelstar[1].rewardflag==0){
						rewardflag[itemnum].spriteName="money";
					}
					else{
						rewardflag[itemnum].spriteName="diamond";
					}
					rewardnum[itemnum].text=""+achievementoneitem[itemnum].levelstar[1].rewardnum;
					NGUITools.SetActive(rewardobj[itemnum],true);
					NGUITools.SetActive(completeobj[itemnum],false);
				}
				else{
					// Nothing claimed yet: the row aims at the first level.
					achievementoneitem[itemnum].stars[0].enabled=false;
					brieflabel[itemnum].text=str1+achievementoneitem[itemnum].levelstar[0].totalnum+str2;
					if(allcomnum<achievementoneitem[itemnum].levelstar[0].totalnum){
						progressslider[itemnum].fillAmount=1.0f*allcomnum/achievementoneitem[itemnum].levelstar[0].totalnum;
						progresslabel[itemnum].text=allcomnum+"/"+achievementoneitem[itemnum].levelstar[0].totalnum;
						
						NGUITools.SetActive(progressobj[itemnum],true);
						NGUITools.SetActive(claimobj[itemnum],false);
					}
					else{
						progressslider[itemnum].fillAmount=1.0f;
						progresslabel[itemnum].text=achievementoneitem[itemnum].levelstar[0].totalnum+"/"+achievementoneitem[itemnum].levelstar[0].totalnum;
						
						NGUITools.SetActive(progressobj[itemnum],false);
						NGUITools.SetActive(claimobj[itemnum],true);
						ishavenotclaim=true;
					}
					if(achievementoneitem[itemnum].levelstar[0].rewardflag==0){
						rewardflag[itemnum].spriteName="money";
					}
					else{
						rewardflag[itemnum].spriteName="diamond";
					}
					rewardnum[itemnum].text=""+achievementoneitem[itemnum].levelstar[0].rewardnum;
					NGUITools.SetActive(rewardobj[itemnum],true);
					NGUITools.SetActive(completeobj[itemnum],false);
				}
			}
		}
	}
}

//第几种任务类型
[System.Serializable]
public class AchievementItem{
	public int achimentmode;
	/// <summary>
	/// Read at indexes 0 to 2, one entry per star level.
	/// </summary>
	public starlevel[] levelstar;
	/// <summary>
	/// Sprites for the three stars; achievementinfoshow turns them on and off, and claimfun uses
	/// their positions as the start of the reward effect.
	/// </summary>
	public UISprite[] stars;
}
//3种任务级别
[System.Serializable]
public class starlevel{
	/// <summary>
	/// Counter value that must be reached for this star to become claimable.
	/// </summary>
	public int totalnum;
	/// <summary>
	/// 0 pays money; any other value pays diamonds and shows the diamond sprite.
	/// </summary>
	public int rewardflag;
	public int rewardnum;
}
