/*
 * Lists the in-game UI states, such as normal, pause, minimap and game over.
 */
using UnityEngine;

public enum CurUIState
{
    NORMAL,
    PAUSE,
    FINISHTASK,
    SETTING,
    CREDITS,
    MINIMAP,
    GAMEOVER,
}
