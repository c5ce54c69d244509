// Stands in for the Google Analytics plug-in's manager: prints each screen and event it is given.
using UnityEngine;

public enum ScreenTrack
{
    MainGameScene,
    MapScene,
    MenuScene,
    ShopScene
}

public enum EventCategory
{
    LevelFail,
    ClickReplayGameDefeat,
    ClickRelifeInDefeatScreen,
    InAppSuccess,
    InAppFail,
    BuyLife,
    BuyKame,
    BuyPower
}

public class GoogleAnalyticManager : Torronor.Singleton<GoogleAnalyticManager>
{
    public void Init()
    {
        Debug.Log("[Analytics] Init");
    }

    public void LogScreen(string screen)
    {
        Debug.Log("[Analytics] LogScreen " + screen);
    }

    public void ReportEvent(EventCategory category, string label)
    {
        Debug.Log("[Analytics] ReportEvent " + category + " " + label);
    }
}
