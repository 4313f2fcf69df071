using UnityEngine;

/// <summary>
/// Numbered from zero in this order. Inserting a member shifts all later values.
/// </summary>
public enum FeatureViewPosType
{
    MIDDLE,//center
    LEFT, 
    RIGHT,
    MIDDLE_LONG,//center,
    MIDDLE_LONG_SMALL_PHONE,//center
}
