/*
 * Scales the widget width by the screen's aspect ratio in integer math, e.g. 480 * 1920 / 1080 =
 * 853.
 */
using UnityEngine;

public class AdapttoScreen : MonoBehaviour {
    public UIWidget m_uiwidget;
	void Awake () {
        m_uiwidget.width = 480 * Screen.width / Screen.height;
	}
    void Start()
    {
	
	}
}
