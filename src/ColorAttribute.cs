/*
 * Holds a current color index and an array of per-color lock values.
 */
using UnityEngine;

public struct ColorAttribute
{
    public int currentColor;
    public int[] colorLock;
}
