/*
 * Holds car stat values, their upgrade levels, and an int lock value.
 */
using UnityEngine;

public struct CarAttribute
{
    public int maxspeed;//最大速度
    public int acc;//加速度
    public int steerangle;//最大转角

    public int speedlv;
    public int acclv;
    public int steeranglelv;
    public int isLock;
}
