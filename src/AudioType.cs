using UnityEngine;

/// <summary>
/// Loaddummy plays UI_MENU and Loaddummyone plays CITY_BG.
/// </summary>
public enum AudioType//音频类型
{
    UI_MENU,//菜单背景音乐

    CITY_BG,//游戏背景音乐

    CAR_ENGINE,//引擎声
    CAR_START,//启动声
    CAR_BRAKE,//刹车声
    CAR_CRASH_CAR,//撞车声
    CAR_CRASH_HUMAN,//损坏

    UI_BTN,//按钮声音
    UI_popwin,//弹出窗口声音
    UI_popwin_taxi,//弹出出租订单窗口声音
    UI_gameover,//任务完成声音
    UI_gameover_fail,//任务失败
    UI_SWITCHCAR,//轮换车
    UI_BUY,
    UI_Paint,
    CRASH_GIRL,//撞女声
    CRASH_BOY,//撞男声

    AICAR_BORN,

    AI_TAXI_BOY,
    AI_TAXI_GIRL,
    TIMEOUT,
}
