/*
 * Runs one-time platform setup on the first Awake, then starts the game at once if the fake
 * loading wait is already over, or else after Platform.lanuchWaitTime seconds.
 */
using UnityEngine;

public class UIinitController : MonoBehaviour
{
    /// <summary>
    /// Static, so FirstInit's setup runs only once even when this component is created again.
    /// </summary>
    private static bool isInit = false;

    public static UIinitController instance = null;

    void  Awake()
	{
        if (instance == null)
            instance = this;

        FirstInit();

        if (Platform.hasWaitFakeLoadingOver)
            startGame();
        else
            Invoke("startGame", Platform.lanuchWaitTime);
	}

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public static void FirstInit()
    {
		if (isInit)
			return;

        isInit = true;

        Platform.init();
        Platform.createBilling();
    }
    public void StartInitBtn()
    {
        if (ModeUIcontroller.instance.firsttime != 0)
        {
            GuideUIController.instance.initBtn();
        }
        else if (ModeUIcontroller.instance.mainsecon == 1)
        {
            GuideUIController.instance.initmainbtn();
        }

        popupUIController.instance.initBtn(); 
        ModeUIcontroller.instance.InitBtn();
    }

    private void startGame()
    {
        // Setting the flag here makes a later Awake call startGame directly, and that call then
        // does nothing.
        if (!Platform.hasWaitFakeLoadingOver)
        {
            Platform.disableFakeLoading();
            Platform.disableFeatureScreen();
            Platform.hasWaitFakeLoadingOver = true;
        }
    }

}
