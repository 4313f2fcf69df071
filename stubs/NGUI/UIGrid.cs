// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>Lays its children out in cells; the game only sizes the cells.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
}
