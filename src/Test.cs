/*
 * Writes screen resolution, system and graphics memory sizes in megabytes, and
 * GlobalInf.CurrentQuality onto four GUIText labels once at start.
 */
using UnityEngine;

public class test : MonoBehaviour {
    public GUIText screen;
    public GUIText memorysize;
    public GUIText graphicsmemorysize;
    public GUIText currentquality;
	// Use this for initialization
	void Start () {
        screen.text = "Screen:" + Screen.width + "*" + Screen.height;
        memorysize.text = "MemorySize:" + SystemInfo.systemMemorySize;
        graphicsmemorysize.text = "GraphicsMemorySize:" + SystemInfo.graphicsMemorySize;
        currentquality.text = "currentQuality:" + GlobalInf.CurrentQuality;
	}
}
