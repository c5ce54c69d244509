/*
 * Sets up the main game scene on Awake. It resets the relife flag and the time scale, and unless
 * test is set, it builds the level prefab name from the stored current world and level, loads that
 * prefab and logs the screen. It then hides the banner, requests interstitial and video ads, and
 * kills all running tweens, completing them first. ShowGooglePlus compares the same world-level
 * string against four fixed values.
 */
using UnityEngine;
using DG.Tweening;
using Torronor;

public class GameManager : SingletonGame<GameManager>
{
    public bool test = false;
    public string level { get; set; }
    public bool checkRelife = false;
    public bool saiya = false;

	// Use this for initialization
	void Awake ()
	{
	    checkRelife = false;
        Time.timeScale = 1;

        // With test set, nothing is loaded here and level keeps its default null.
        if (!test)
	    {
	        level = EncryptManager.decode("LwobSwY=") + GameSharedPref.GetCurrentWorld() + "-" + GameSharedPref.GetCurrentLevel();
            Utils.LoadPrefab(level, true);
            GoogleAnalyticManager.Instance.LogScreen(ScreenTrack.MainGameScene + "_" + level);
        }
        Singleton<AdmobManager>.Instance.HideBanner();
        Singleton<AdmobManager>.Instance.RequestInterstitial();
        Singleton<AdmobManager>.Instance.RequestVideo();

        DOTween.KillAll(true);
    }

    public void ShowGooglePlus()
    {
        // World and level are joined with a hyphen, e.g. world 2 level 3 gives "2-3", before each
        // comparison.
        if (GameSharedPref.GetCurrentWorld() + "-" + GameSharedPref.GetCurrentLevel() == EncryptManager.decode("UkJe") ||
            GameSharedPref.GetCurrentWorld() + "-" + GameSharedPref.GetCurrentLevel() == EncryptManager.decode("UkJY") ||
            GameSharedPref.GetCurrentWorld() + "-" + GameSharedPref.GetCurrentLevel() == EncryptManager.decode("UUJf") ||
            GameSharedPref.GetCurrentWorld() + "-" + GameSharedPref.GetCurrentLevel() == EncryptManager.decode("UUJY"))
        {
           
            GooglePlus2x.showGooglePlus(Constants.PACKAGE_NAME);
        }
    }
}
