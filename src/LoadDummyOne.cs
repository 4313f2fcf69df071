/*
 * Game-scene counterpart of Loaddummy: after being enabled it advances the static progress one per
 * frame and, at 100, hides itself, shows either the first-time UI or the normal car UI, and starts
 * city music.
 */
using UnityEngine;

public class Loaddummyone : MonoBehaviour {
    public static int progress = 0;
    bool haveshow = false;
    void OnEnable()
    {
        haveshow = true;
    }
	// Update is called once per frame
	void Update () {
        if (haveshow)
        {
            if (progress < 100) { progress++; }
            if (progress >= 100)
            {
                gameObject.SetActiveRecursively(false);
                if (GameController.isFirstTime == 1)
                {
                    FirstUIcontroller.instance.GameSceneFirstComein();
                }
                else
                {
                    GameUIControllerNew.instance.isnormalstate = true;
                    GameUIControllerNew.instance.CarUIShow();
                }
                MonoInstance<AudioController>.instance.play(AudioType.CITY_BG);
                // Clearing the flag halts work until the next OnEnable.
                haveshow = false;
            }
        }
	}
}
