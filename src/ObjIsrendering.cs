/*
 * Sets isRendering when a camera was about to draw this object since the previous Update, by
 * comparing the Time.time stamped in OnWillRenderObject.
 */
using UnityEngine;

public class ObjIsrendering : MonoBehaviour
{
    public bool isRendering=false;
    float lastTime;
    float curtTime;
    void Update()
    {
        if (curtTime != lastTime)
        {
            isRendering = true;
        }else
        {
            isRendering = false;
        }
        lastTime = curtTime;
    }
    void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
}
