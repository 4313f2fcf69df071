/*
 * Declares a straight-or-turn drive state and a struct holding the isalreward int array.
 */
using UnityEngine;

/// <summary>
/// state
/// </summary>
public enum drive_state
{
    straight,
    turn,
}
public struct starisreward
{
    public int[] isalreward;
}
