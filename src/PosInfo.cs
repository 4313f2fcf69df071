/*
 * Pairs a position with a forward direction vector.
 */
using UnityEngine;

public struct PosInfo
{
    public Vector3 pos;
    public Vector3 forw;

}
