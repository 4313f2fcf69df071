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

/// <summary>
/// Spaced by 100 so that comparisons such as &gt;= Medium follow the quality order.
/// </summary>
public enum Quality
{
    Worst = 0,
    Low = 100,
    Medium = 200,
    High = 300
}
