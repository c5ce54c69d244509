/*
 * Drives the ad features of the MoreGames scene against the recording test server: a test loads
 * the scene, advances host time with EngineHost.Run so replies arrive, then checks object state
 * and the requests the server saw. Sent and Logged count only requests recorded after an index
 * read from Server.Requests.Count beforehand. Replies are swapped with Server.SetRoute, and clicks
 * go in by name through Send or SendMessage. Printed lines such as OpenURL and Quit are checked
 * through Output.
 */
using System.Collections.Generic;
using System.Linq;
using Torronor;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>
    /// Query parameter names carried by the log and ad routes, taken from EncryptManager.decode
    /// instead of written out; Sent and Logged match requests by them.
    /// </summary>
    private static readonly string Type = EncryptManager.decode("DA0HSwkBOQkZCw=="), AdId = EncryptManager.decode("BwoZTwMZ"),
        Action = EncryptManager.decode("FxYdSw=="), User = EncryptManager.decode("FhwIXCMR"), Game = EncryptManager.decode("BA4ASyMR");

    /// <summary>
    /// Looks only at Requests[before] onward, keeping those whose path starts with "/" + route +
    /// "?" and that contain every part as a substring anywhere; an empty part is contained in every
    /// string and so filters nothing.
    /// </summary>
    private static int Sent(int before, string route, params string[] parts)
    {
        return Server.Requests.Skip(before).Count(r => r.StartsWith("/" + route + "?") && parts.All(r.Contains));
    }

    /// <summary>
    /// Narrows Sent to the log route for user1 with the given type and action; a null adId becomes
    /// an empty part, so requests with or without an ad id are counted.
    /// </summary>
    private static int Logged(int before, string type, string action, string adId = null)
    {
        return Sent(before, RouterAds.AD_GAME_LOGS, Type + "=" + type, Action + "=" + action, User + "=user1", adId == null ? "" : AdId + "=" + adId);
    }

    /// <summary>
    /// The flag is cleared after the scene is built but before the first EngineHost.Run, so
    /// whatever reads it during that run sees false and the test decides when LoadAd is called.
    /// </summary>
    private static TorronorAdManager LoadWithoutAutoLoad()
    {
        EngineHost.LoadScene(Scenes.MoreGames);
        var manager = Find<TorronorAdManager>("AdManager");
        manager.autoLoadAd = false;
        EngineHost.Run(0);
        return manager;
    }

    [Fact]
    public void Job34_StartFetchesGameInfoOpensTheUpdateForANewerVersionLogsTheDayAndLoadsAds()
    {
        int before = Server.Requests.Count;
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        Assert.Equal(1, Sent(before, RouterAds.GET_GAME_INFO, Game + "=game0"));
        Assert.Equal(1, Logged(before, LogType.ACTIVE_IN_DAY_LOG, LogType.VIEW_LOG, "game0"));
        // An update popup at Vector3.zero is the shown state; with the reply set below, version 1,
        // it stays away from the origin.
        Assert.Equal(Vector3.zero, GameObject.Find("PopupUpdate").transform.position);
        Assert.Equal("Version 2 is out", Find<UILabel>("UpdateMessage").text);
        Assert.Equal("ad1", Find<ItemAd>("AdSmall").gameAd._id);

        Server.SetRoute(RouterAds.GET_GAME_INFO, "{\"status\":true,\"data\":{\"gameConfig\":{\"version\":1,\"message\":\"Same\"}}}");
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        Assert.NotEqual(Vector3.zero, GameObject.Find("PopupUpdate").transform.position);
    }

    [Fact]
    public void Job35_GetAdsFetchesConfigThenListThenLoadsActiveSlotsAndRunsTheCallback()
    {
        var manager = LoadWithoutAutoLoad();
        int before = Server.Requests.Count;
        bool called = false;
        manager.LoadAd(() => called = true);
        // Straight after LoadAd the callback has not run; it runs only once the replies arrive
        // during the following Run.
        Assert.False(called);
        EngineHost.Run(0.1f);
        Assert.True(called);
        Assert.Equal(1, Sent(before, RouterAds.GET_ACTIVE_GAME, User + "=user1", Game + "=game0"));
        Assert.Equal(1, Sent(before, RouterAds.GET_ALL_ADS, User + "=user1", Game + "=game0"));
        Assert.Equal(5, manager.adConfig.timeChange);
        Assert.Equal(new[] { "ad1", "ad2", "ad3" }, manager.gameList.Select(ad => ad._id));
        Assert.Equal("ad1", Find<ItemAd>("AdSmall").gameAd._id);
        Assert.Equal("ad1", Find<ItemAd>("AdBig").gameAd._id);
    }

    [Fact]
    public void GetAdsShufflesTheListForItsOneDisplayType()
    {
        // The ids are ad1 to ad9, one digit each, so sorting them as strings restores the server's
        // order and the first assert proves the list is a permutation of it.
        var ids = Enumerable.Range(1, 9).Select(i => "ad" + i).ToList();
        Server.SetRoute(RouterAds.GET_ALL_ADS, "{\"status\":true,\"data\":[" + string.Join(",", ids.Select(id => "{\"_id\":\"" + id + "\"}")) + "]}");
        Server.SetRoute(RouterAds.GET_ACTIVE_GAME, "{\"status\":true,\"data\":{\"timeChange\":5,\"displayType\":\"" + EncryptManager.decode("EQ4DSgUY") + "\"}}");
        var manager = LoadWithoutAutoLoad();
        manager.LoadAd();
        EngineHost.Run(0.1f);
        var order = manager.gameList.Select(ad => ad._id).ToList();
        Assert.Equal(ids, order.OrderBy(id => id));
        // Kept in the server's order by chance once in 9! runs.
        Assert.NotEqual(ids, order);
    }

    [Fact]
    public void Job36_ItemAdShowsItsImageTakesTheNextAdPerSlotUsesTheCacheAndOpensTheAdOnClick()
    {
        int start = Server.Requests.Count;
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        // The textures are checked by the end of their names, which hold the image address; the
        // two view logs for ad1 are one per slot.
        Assert.EndsWith("img/ad1-small.png", Find<UITexture>("AdSmall").mainTexture.name);
        Assert.EndsWith("img/ad1-big.png", Find<UITexture>("AdBig").mainTexture.name);
        Assert.Equal(2, Logged(start, LogType.GAME_AD_LOG, LogType.VIEW_LOG, "ad1"));

        var slot = Find<ItemAd>("AdSmall");
        string key = EncryptManager.decode("CgEJSxI0CQ==");
        int before = Server.Requests.Count;
        string[] ads = { "ad2", "ad3", "ad1" };
        // Each hide and show of the small slot moves it to the next ad and stores its position
        // under key + 1, wrapping after the last: ad2 and 2, ad3 and 3, then ad1 and 1; key + 1
        // appends the digit to the string.
        for (int i = 0; i < ads.Length; i++)
        {
            slot.gameObject.SetActive(false);
            slot.gameObject.SetActive(true);
            EngineHost.Run(0);
            Assert.Equal(ads[i], slot.gameAd._id);
            Assert.Equal(new[] { 2, 3, 1 }[i], PlayerPrefs.GetInt(key + 1));
        }
        // The entry under key + 2 stays at 1, and the shown texture is the one already kept on the
        // ad, with no new download of ad1-small.
        Assert.Equal(1, PlayerPrefs.GetInt(key + 2));
        Assert.Same(slot.gameAd.textureAdSmall, Find<UITexture>("AdSmall").mainTexture);
        Assert.DoesNotContain(Server.Requests.Skip(before), r => r.Contains("ad1-small"));

        Send("AdSmall", "OnClick");
        Assert.Equal(1, Logged(before, LogType.GAME_AD_LOG, LogType.CLICK_LOG, "ad1"));
        Assert.Contains("[Application] OpenURL " + Server.Url + "store/game1", Output);
    }

    [Fact]
    public void Job37_MoreGamesFillsTheGridLogsTheViewOpensAClickedGameAndGoesBack()
    {
        int before = Server.Requests.Count;
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        Assert.Contains("[Admob] HideBanner", Output);
        Assert.Equal(1, Logged(before, LogType.MOREGAME_LOG, LogType.VIEW_LOG));
        var grid = GameObject.Find("GameGrid").transform;
        Assert.Equal(3, grid.childCount);
        var item = grid.GetChild(1).GetComponent<MoreGameItem>();
        Assert.Equal("Game 2", item.txtName.text);
        Assert.EndsWith("img/ad2-icon.png", item.image.mainTexture.name);

        item.SendMessage("OnClick");
        Assert.Equal(1, Logged(before, LogType.CLICK_AD_IN_MOREGAME, LogType.CLICK_LOG, "ad2"));
        Assert.Contains("[Application] OpenURL " + Server.Url + "store/game2", Output);
        Send("MoreGames", "OnClickBack");
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
    }

    [Fact]
    public void Job38_EscapeShowsTheExitPopupUnlessTheUpdateIsUpAndItsButtonsTryExitAndCancel()
    {
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        var popup = GameObject.Find("PopupExit").transform;
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0);
        Assert.NotEqual(Vector3.zero, popup.localPosition);

        Send("PopupUpdate", "OnClickDownload");
        int before = Server.Requests.Count;
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.1f);
        // Once Download has closed the update popup, Escape brings the exit popup to the origin,
        // logs one exit view and fills ExitAd with ad1.
        Assert.Equal(Vector3.zero, popup.localPosition);
        Assert.Equal(1, Logged(before, LogType.EXIT_GAME_LOG, LogType.VIEW_LOG));
        Assert.Equal("ad1", Find<ItemAd>("ExitAd").gameAd._id);

        Send("PopupExit", "OnClickTry");
        Assert.Equal(1, Logged(before, LogType.EXIT_GAME_CLICK_LOG, LogType.CLICK_LOG));
        Assert.Contains("[Application] OpenURL " + Server.Url + "store/game1", Output);
        Send("PopupExit", "OnClickCancel");
        // Cancel parks the popup at (2000, 2000, 2000) and ExitAd can no longer be found by name;
        // Quit is printed only after OnClickExit.
        Assert.Equal(Vector3.one * 2000, popup.localPosition);
        Assert.Null(GameObject.Find("ExitAd"));
        Assert.DoesNotContain("[Application] Quit", Output);
        Send("PopupExit", "OnClickExit");
        Assert.Contains("[Application] Quit", Output);
    }

    [Fact]
    public void Job39_UpdatePopupShowsUnlessExitIsUpDownloadsAndAForcedCancelQuits()
    {
        Load(Scenes.MoreGames);
        // Escape is pressed before the first Run, so the exit popup comes up first and the update
        // popup stays away from the origin.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.1f);
        Assert.NotEqual(Vector3.zero, GameObject.Find("PopupUpdate").transform.position);
        Send("PopupExit", "OnClickCancel");

        // A forced update with its own url: Download opens that url exactly as given, without
        // Server.Url in front, and moves the popup to (1500, 1500, 1500).
        Server.SetRoute(RouterAds.GET_GAME_INFO, "{\"status\":true,\"data\":{\"gameConfig\":{\"version\":3,\"forceUpdate\":true,\"message\":\"Must update\",\"url\":\"store/v3\"}}}");
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        var popup = Find<TorronorPopupUpdate>("PopupUpdate");
        Assert.Equal(Vector3.zero, popup.transform.position);
        Assert.Equal("Must update", popup.txtMessage.text);
        Send("PopupUpdate", "OnClickDownload");
        Assert.Contains("[Application] OpenURL store/v3", Output);
        Assert.Equal(Vector3.one * 1500, popup.transform.position);

        bool called = false;
        popup.Show(popup.GameAd);
        popup.OnCancel(() => called = true);
        Assert.Contains("[Application] Quit", Output);
        Assert.False(TorronorPopupUpdate.IsShow);
        Assert.True(called);
    }

    [Fact]
    public void Job40_LoggingCallsSendTheirKeysAndValuesInOrder()
    {
        Load(Scenes.MoreGames);
        var manager = Find<TorronorAdManager>("AdManager");
        int before = Server.Requests.Count;
        manager.PutViewAd("ad2");
        manager.PutViewExitGame();
        manager.PutClickInMoreGame("ad3");
        string log = "/" + RouterAds.AD_GAME_LOGS + "?" + Type + "=", user = "&" + User + "=user1";
        // The comparison is exact and ordered, fixing the layout type, ad id when given, action,
        // user; with no Run in between, the three requests are sent before the calls return.
        Assert.Equal(new[]
        {
            log + LogType.GAME_AD_LOG + "&" + AdId + "=ad2&" + Action + "=" + LogType.VIEW_LOG + user,
            log + LogType.EXIT_GAME_LOG + "&" + Action + "=" + LogType.VIEW_LOG + user,
            log + LogType.CLICK_AD_IN_MOREGAME + "&" + AdId + "=ad3&" + Action + "=" + LogType.CLICK_LOG + user
        }, Server.Requests.Skip(before));
    }

    [Fact]
    public void Job44_AdManagerGooglePlusOpensTheGamePageOnceGameInfoHasArrived()
    {
        Load(Scenes.MoreGames);
        var manager = Find<TorronorAdManager>("AdManager");
        // Before game info arrives ShowGooglePlus only prints its own line; after the Run it opens
        // Server.Url + "plus".
        manager.ShowGooglePlus();
        Assert.Contains("[GooglePlus] showGooglePlus", Output);
        Assert.DoesNotContain("OpenURL", Output);
        EngineHost.Run(0.1f);
        manager.ShowGooglePlus();
        Assert.Contains("[Application] OpenURL " + Server.Url + "plus", Output);
    }

    [Fact]
    public void HttpDataGivesAnEmptyDictionaryForMismatchedKeysAndJoinsPairsUnencoded()
    {
        // A key count that differs from the value count, either way, gives an empty dictionary;
        // GenerateURL puts "?" in front and joins pairs with & unescaped, so the space in "x y"
        // stays.
        Assert.Empty(HTTPData.CreateData(new[] { "a" }, new[] { "1", "2" }));
        Assert.Empty(HTTPData.CreateData(new[] { "a", "b" }, new[] { "1" }));
        Assert.Equal("?a=1&b=x y", HTTPData.GenerateURL(HTTPData.CreateData(new[] { "a", "b" }, new[] { "1", "x y" })));
        Assert.Equal("?", HTTPData.GenerateURL(new Dictionary<string, string>()));
    }

    [Fact]
    public void GetAdsOnceLoadedSkipsTheNetworkAndRunsTheCallbackAtOnce()
    {
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        var manager = Find<TorronorAdManager>("AdManager");
        int before = Server.Requests.Count;
        bool called = false;
        manager.LoadAd(() => called = true);
        // The callback has run with no Run in between, and neither LoadAd, PingServer nor the
        // following frames send any request.
        manager.PingServer();
        Assert.True(called);
        EngineHost.Run(0.1f);
        Assert.Empty(Server.Requests.Skip(before));
        Assert.Equal("ad1", Find<ItemAd>("AdSmall").gameAd._id);
    }

    [Fact]
    public void NoAdsOrEmptyRepliesLoadNothingAndNeverRunTheCallback()
    {
        var replies = new[] { new[] { RouterAds.GET_ACTIVE_GAME, EncryptManager.decode("DRoBQg==") }, new[] { RouterAds.GET_ACTIVE_GAME, "" }, new[] { RouterAds.GET_ALL_ADS, "" } };
        foreach (var reply in replies)
        {
            // Each case starts from Scenes.ServeAds and then replaces one route: a decoded or an
            // empty body for the active-game route, or an empty body for the all-ads route.
            Scenes.ServeAds(Server);
            Server.SetRoute(reply[0], reply[1]);
            var manager = LoadWithoutAutoLoad();
            bool called = false;
            manager.LoadAd(() => called = true);
            EngineHost.Run(0.1f);
            Assert.False(called);
            Assert.Null(manager.gameList);
            Assert.Null(Find<ItemAd>("AdSmall").gameAd);
        }
        Assert.DoesNotContain(EncryptManager.decode("OCksZyYoTV1JKQJaQicteicrExgFDiUNCB8WDQ=="), Output);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void APictureThatFailsToDownloadShowsTheBlankTexture()
    {
        Server.SetRoute(RouterAds.GET_ALL_ADS, "{\"status\":true,\"data\":[{\"_id\":\"ad9\",\"smallImageUrl\":\"" + Server.Url + "img/none.png\",\"bigImageUrl\":\"" + Server.Url + "img/nobig.png\"}]}");
        Load(Scenes.MoreGames);
        EngineHost.Run(0.1f);
        var blank = Resources.Load(EncryptManager.decode("DQoacQ0UABU="), typeof(Texture2D));
        // The failed small image falls back to the Resources texture at a decoded path, both on
        // screen and on the ad, while the failed big image leaves AdBig with no texture.
        Assert.Same(blank, Find<UITexture>("AdSmall").mainTexture);
        Assert.Same(blank, Find<ItemAd>("AdSmall").gameAd.textureAdSmall);
        Assert.Null(Find<UITexture>("AdBig").mainTexture);
        // The failed big image is not cached, so the slot's next show downloads it again.
        int before = Server.Requests.Count;
        var big = GameObject.Find("AdBig");
        big.SetActive(false);
        big.SetActive(true);
        EngineHost.Run(0);
        Assert.Contains(Server.Requests.Skip(before), r => r.Contains("nobig.png"));
    }
}
