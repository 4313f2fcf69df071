/*
 * Declares shared mode and UI types: playable modes, a per-mode record of task list, energy cost,
 * time, level, completion and lock values, notification kinds, a daily task record, popup purposes
 * and player car states.
 */
using UnityEngine;

public enum GAMEMODE
{
    TAXI,
    UBER,
    EXPRESS,
    TAKEOUT,
    FREE,
    GUIDE,
    OTHER
}
//模式信息
public struct GameModeInf
{
    public int tasklistindex;
    public GAMEMODE rgm;
    public string modename;
    public int needenergy;
    public int time;
    public int level;
    public int isComplete;
    public int isLock;
}
public enum Notification
{
    Energy,
    DailyReward,
    HintLogin,
}
public struct OnedayTask
{
    public int dtm;
    public int taskAmount;
    public int rewardAmount;
    public int iscomplete;
}
public enum UISTATE
{
    NONE,
    BUYCAR,
    DELTASK,
    BUYTASK,
    BUYCOLOR,
    UNLOCKTASK
    
}
public enum PLAYERCARSTATE
{
    FREE,
    CHOICE,
    TAXI,
    UBER,
    EXPRESS,
    TAKEOUT,
    GAMEOVER,
}
