// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Shows or hides a UI object with its children. Hiding deactivates the object. Showing
    /// activates it, and if none of its children is active (as SetActiveRecursively(false) leaves
    /// them) activates those children the same way, so the whole piece of UI comes back.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    private static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        int n = t.childCount;
        for (int i = 0; i < n; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf) return;
        }
        for (int i = 0; i < n; i++)
        {
            Activate(t.GetChild(i));
        }
    }
}
