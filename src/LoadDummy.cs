/*
 * Finishes the menu loading screen: the static progress, also written by Loading each frame, is
 * nudged up one per frame, and at 100 this object deactivates, the guide starts on first run, menu
 * music plays and the menu UI picked by ModeUIcontroller.showUI is shown.
 */
using UnityEngine;

public class Loaddummy : MonoBehaviour {
    public static int progress=0;
	
	// Update is called once per frame
	void Update () {
        if (progress < 100) { progress++; }
        if (progress >= 100)
        {
            // Deactivating stops further Update calls, so the finishing block runs once per
            // activation.
            gameObject.SetActiveRecursively(false);
            if (ModeUIcontroller.instance.firsttime == 1)
            {
                GuideUIController.instance.FirstBegin();
            }
            MonoInstance<AudioController>.instance.play(AudioType.UI_MENU);
            switch (ModeUIcontroller.showUI)
            {
                case 0:
                    ModeUIcontroller.instance.firstshowUI(0);
                    Platform.showFullScreenSmall();
                    break;
                case 1:
                    ModeUIcontroller.instance.firstshowUI(1);
                    break;
                case 2:
                    ModeUIcontroller.instance.firstshowUI(2);
                    break;
                default:
                    break;
            }
        }
	}
}
