/*
 * Lists the states an AI can be in: idle, walk, die, dodge.
 */
using UnityEngine;

public enum AISTATE
{
    IDLE,
    WALK,
    DIE,
    DODGE,
}
