/*
 * Identifies the main-menu screens and popups, from exit and main menu through garage, upgrade,
 * shop, color and credits views.
 */
using UnityEngine;

public enum MAINUISTATE
{
    UIEXIT,
    MAINUI,

    FREEUI,
    TASKUI,
    GAREGEUI,
    MOREUI,
    ACHIEVEMENTUI,
    ONSALE,
    PAINTUI,

    UPGRADEUI_speed,
    UPGRADEUI_acc,
    UPGRADEUI_steer,
    DAILYBONUS,
    OPTIONSUI,
    SHOWCARUI,//展示车辆界面
    SHOWCARUI_COLOR,
    POPCHOICE,
    POPPOINT,
    MONEYUI,
    DIAMONDUI,
    ENERGYUI,
    CREDITS,
}
