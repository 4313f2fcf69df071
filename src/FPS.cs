/*
 * Shows a frame-rate readout on the attached GUIText, averaging per-frame rates over each update
 * interval and coloring the text by the result; without a GUIText the component turns itself off.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5F;
    
    private float accum = 0;
    private int frames = 0;
    private float timeleft;

    void Start()
    {
        Application.targetFrameRate = 60;
        if (!guiText)
        {
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update()
    {

        // While paused (time scale 0) there is no frame time; timeScale / deltaTime would be NaN.
        if (Time.deltaTime == 0) return;
        timeleft -= Time.deltaTime;
        // deltaTime is scaled by timeScale, so this ratio is the frame's real-time rate; e.g. 30
        // frames of 1/60 s give accum 1800 and fps 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            string format = System.String.Format("{0:F2}", fps);
            guiText.text = format;

            // Below 20 shows red, 20 to under 30 yellow, 30 and above green.
            if (fps < 20)
                guiText.material.color = Color.red;
            else
                if (fps < 30)
                    guiText.material.color = Color.yellow;
                else
                    guiText.material.color = Color.green;
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
