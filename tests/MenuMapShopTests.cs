/*
 * Drives the loading, menu, map and shop scenes on GameTest's reset world, sending the same
 * messages a button or key press would and checking scene names, saved preferences, sprite and
 * label state, object positions and the lines the game printed. Each test seeds GameSharedPref,
 * and sometimes the paid flag, before loading a scene, because the scenes read those values when
 * they load. Timed slides, fades and effects only advance through EngineHost.Run, so the order of
 * sends and runs inside a test matters.
 */
using System.Linq;
using Torronor;
using UnityEngine;
using Xunit;

public class MenuMapShopTests : GameTest
{
    /// <summary>
    /// Line printed when a button plays its click sound; tests count these lines to check how many
    /// presses sounded, e.g. two music clicks and one sound click in Job04 give 3.
    /// </summary>
    private const string Click = "[Audio] PlaySound ARoZWgUbMhMFBwRF";

    /// <summary>
    /// Unity's GameObject.Find returns only active objects, so an object that is hidden counts as
    /// not shown here.
    /// </summary>
    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Throws if the object is not active, since Find then returns null; use Shown first when
    /// absence is possible.
    /// </summary>
    private static string Text(string name)
    {
        return Find<UILabel>(name).text;
    }

    /// <summary>
    /// Local position, so the values compare with panel offsets inside their parent rather than
    /// world coordinates.
    /// </summary>
    private static float X(string name)
    {
        return GameObject.Find(name).transform.localPosition.x;
    }

    [Fact]
    public void Job01_ShowLightSpinsTheLightAndShowFullAndHideLightToggleThem()
    {
        Load(Scenes.Loading);
        // Run(1) advances one second so the spinning light has turned away from the identity
        // rotation.
        Send("Loading", "ShowLight");
        var light = GameObject.Find("Light");
        Assert.Equal(0.5f, light.GetComponent<Rotate>().speed);
        EngineHost.Run(1);
        Assert.NotEqual(Quaternion.identity, light.transform.localRotation);
        Send("Loading", "ShowFull");
        Send("Loading", "HideLight");
        Assert.True(Shown("Full"));
        Assert.False(Shown("Light"));
    }

    [Fact]
    public void Job02_SkipLogsTheUnknownCoroutineAndGotoMenuLoadsTheMenu()
    {
        Load(Scenes.Loading);
        // Skip asks for a coroutine the Loading object cannot start; the engine prints its error
        // line and the scene stays on Loading until GotoMenu is sent.
        Send("Loading", "OnClickSkip");
        EngineHost.Run(1);
        Assert.Contains("Error: Coroutine '" + EncryptManager.decode("LwAMSg==") + "' couldn't be started!", Output);
        Assert.Equal(Scenes.Loading, Application.loadedLevelName);
        Send("Loading", "GotoMenu");
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
    }

    [Fact]
    public void Job03_FirstStartWritesTheDefaults()
    {
        Load(Scenes.Menu);
        // On a fresh world the first menu load writes life 2, kame 2, power 100, coin 100 and max
        // world 1, turns sound and music on, and sets the first-start flag.
        Assert.Equal(new[] { 2, 2, 100, 100, 1 }, new[] { GameSharedPref.GetLife(), GameSharedPref.GetKame(), GameSharedPref.GetPower(), GameSharedPref.GetCoin(), GameSharedPref.GetMaxWorld() });
        Assert.True(SoundManager.Instance.IsSoundOn && SoundManager.Instance.IsMusicOn);
        Assert.True(GameSharedPref.IsFirst());
    }

    [Fact]
    public void Job04_SoundAndMusicButtonsMirrorFlipAndSaveTheState()
    {
        // Setting the first-start flag beforehand makes the menu skip writing defaults, so music
        // stays off and no PlayMusic line appears at load.
        GameSharedPref.SetFirst();
        SoundManager.Instance.MusicOff();
        Load(Scenes.Menu);
        var sound = Find<UISprite>("ButtonSound");
        var music = Find<UISprite>("ButtonMusic");
        Assert.Equal(EncryptManager.decode("Ljo+ZykqIjYv"), music.spriteName);
        Assert.Equal(EncryptManager.decode("MCA4YC4qIj4="), sound.spriteName);
        Assert.DoesNotContain("PlayMusic", Output);
        Send("Menu", "OnClickMusic");
        Assert.True(SoundManager.Instance.IsMusicOn);
        Assert.Equal(EncryptManager.decode("Ljo+ZykqIj4="), music.spriteName);
        Assert.Contains("[Audio] PlayMusic menu", Output);
        Send("Menu", "OnClickMusic");
        Assert.False(SoundManager.Instance.IsMusicOn);
        Assert.Contains("[Audio] StopMusic menu", Output);
        Send("Menu", "OnClickSound");
        Assert.False(SoundManager.Instance.IsSoundOn);
        Assert.Equal(EncryptManager.decode("MCA4YC4qIjYv"), sound.spriteName);
        Assert.Equal(3, Count(Click));
    }

    [Fact]
    public void Job05_PlayLoadsTheMapAndShopLoadsTheShop()
    {
        Load(Scenes.Menu);
        Send("Menu", "OnClickPlay");
        Assert.Equal(Scenes.Map, Application.loadedLevelName);
        Load(Scenes.Menu);
        Send("Menu", "OnClickShop");
        Assert.Equal(Scenes.Shop, Application.loadedLevelName);
    }

    [Fact]
    public void Job06_EscapeAsksToQuitNoOnlyClosesYesQuits()
    {
        Load(Scenes.Menu);
        // The key is read on the next frame, so Run(0) must happen before the confirm message is
        // read.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0);
        Assert.Equal(Constants.MENU_EXIT_GAME, Text("ConfirmMessage"));
        Send("PopupConfirm", "OnClickNo");
        // After the popup closes there is no Fade object and no quit line; only the later Yes sets
        // QuitRequested.
        EngineHost.Run(1);
        Assert.False(Shown("Fade"));
        Assert.DoesNotContain("[Application] Quit", Output);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0);
        Send("PopupConfirm", "OnClickYes");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Job07_RemoveAdsStoresTheRemovalOnlyWhenPaid()
    {
        Load(Scenes.Menu);
        // While unpaid the removal is not stored; at this point exactly one HideBanner line has
        // been printed, and after the paid purchase there are two.
        Send("Menu", "OnClickRemoveAds");
        Assert.False(GameSharedPref.IsRemoveAds());
        Assert.Equal(1, Count("[Admob] HideBanner"));
        // A typed `send` reaches no SetPaid: the next purchase still answers unpaid.
        Send(EncryptManager.decode("SxwEQA0ZCAQGAE4=") + typeof(InAppManager), "SetPaid", "true");
        Send("Menu", "OnClickRemoveAds");
        Assert.False(GameSharedPref.IsRemoveAds());
        // Only this static call changes what the next purchase answers.
        InAppManager.SetPaid(true);
        Send("Menu", "OnClickRemoveAds");
        Assert.True(GameSharedPref.IsRemoveAds());
        Assert.Equal(2, Count("[Admob] HideBanner"));
        Load(Scenes.Shop);
        Assert.Contains("[Admob] ShowBanner: ads removed, banner stays hidden", Output);
    }

    [Fact]
    public void Job08_LeaderboardAndFreeCoinReachTheirServices()
    {
        Load(Scenes.Menu);
        Send("Menu", "OnClickLeaderBoard");
        Send("Menu", "OnClickFreeCoin");
        Assert.Contains("[GPS] AuthenticateAndShowLeaderBoard", Output);
        Assert.Contains("[BF] InviteFB", Output);
        Assert.Equal(2, Count(Click));
    }

    [Fact]
    public void Job09_LockedWorldsIgnoreClicksAndOpenWorldSlidesInItsPanel()
    {
        // Max world 2 means world 3 is above the limit: it gets the locked sprite name ending in
        // its index and a grey label. World 7 keeps its plain sprite name, yet clicks on it are
        // ignored as well.
        GameSharedPref.SetMaxWorld(2);
        GameSharedPref.SetLevelInWorld(2, 3);
        Load(Scenes.Map);
        Assert.Equal(EncryptManager.decode("CAcYQA0qABEZMQNHEQ4bQhIw") + 3, Find<UISprite>("World3").spriteName);
        Assert.Equal(new Color(0.78f, 0.78f, 0.78f), Find<UILabel>("World3Name").color);
        Assert.Equal("world7", Find<UISprite>("World7").spriteName);
        Send("World3", "OnClick");
        Send("World7", "OnClick");
        Assert.False(Shown("LevelGroup"));
        Send("World2", "OnClick");
        // Run(1) finishes the slide: LevelGroup ends at y 0, WorldGroup is pushed up to 1000 and
        // the level grid sits at x -500.
        EngineHost.Run(1);
        Assert.Equal(0, GameObject.Find("LevelGroup").transform.localPosition.y);
        Assert.Equal(1000, GameObject.Find("WorldGroup").transform.localPosition.y);
        Assert.Equal("World 2", Text("LevelTitle"));
        Assert.Equal(-500, X("LevelGrid"));
    }

    [Fact]
    public void Job10_LevelItemsShowScoreLockAboveOpenCountAndOpenLevelsStartTheGame()
    {
        // World 2 open up to level 2, with 350 saved on level 1: level 1 shows its score and
        // number, level 2 the open sprite, level 3 a locked sprite with a grey number, level 5 a
        // further sprite. Clicking level 3 stays on the map; level 2 loads the game and saves
        // world 2, level 2.
        GameSharedPref.SetMaxWorld(2);
        GameSharedPref.SetLevelInWorld(2, 2);
        GameSharedPref.SetMaxCoinLevel(2, 1, 350);
        Load(Scenes.Map);
        Send("World2", "OnClick");
        Assert.Equal("350", Text("Level1Score"));
        Assert.Equal("1", Text("Level1Number"));
        Assert.Equal(EncryptManager.decode("CAcYQA0qARUfCws="), Find<UISprite>("Level2").spriteName);
        Assert.Equal(EncryptManager.decode("CAcYQA0qARUfCwtxDgAaRQ=="), Find<UISprite>("Level3").spriteName);
        Assert.Equal(EncryptManager.decode("CAcYQA0qARUfCwtxAAAKXSgDHQ8P"), Find<UISprite>("Level5").spriteName);
        Assert.Equal(new Color(0.78f, 0.78f, 0.78f), Find<UILabel>("Level3Number").color);
        Send("Level3", "OnClick");
        Assert.Equal(Scenes.Map, Application.loadedLevelName);
        Send("Level2", "OnClick");
        Assert.Equal(Scenes.Game, Application.loadedLevelName);
        Assert.Equal(2, GameSharedPref.GetCurrentWorld());
        Assert.Equal(2, GameSharedPref.GetCurrentLevel());
    }

    [Fact]
    public void Job11_ScrollStoppingOnAWorldLightsItsDotAndMovesTheBackEffect()
    {
        Load(Scenes.Map);
        // A drag of -400 stops on the second world: only Dot2 of the seven dots is active and
        // EffectBack is moved under World2 at zero local position.
        Find<UIScrollView>("WorldScroll").Drag(-400);
        EngineHost.Run(0);
        Assert.Equal(new[] { "Dot2" }, Enumerable.Range(1, 7).Select(i => "Dot" + i).Where(Shown));
        var effect = GameObject.Find("EffectBack").transform;
        Assert.Equal("World2", effect.parent.name);
        Assert.Equal(Vector3.zero, effect.localPosition);
        // A stop between two worlds keeps the lit dot and the effect where they were.
        Find<UIScrollView>("WorldScroll").Drag(-150);
        Assert.Equal(new[] { "Dot2" }, Enumerable.Range(1, 7).Select(i => "Dot" + i).Where(Shown));
        Assert.True(Shown("EffectBack"));
        Assert.Equal("World2", effect.parent.name);
    }

    [Fact]
    public void Job12_BackClosesTheLevelPanelThenLoadsTheMenu()
    {
        // With world 1's panel open and scrolled, the first Back closes the panel and resets
        // worldId, WorldGroup, the scroll position, clip offset and grid to zero while staying on
        // the map; only a second Back loads the menu.
        GameSharedPref.SetLevelInWorld(1, 3);
        Load(Scenes.Map);
        Send("World1", "OnClick");
        var scroll = Find<UIScrollView>("LevelScroll");
        var grid = GameObject.Find("LevelGrid").transform;
        scroll.Drag(-300);
        Send("Map", "OnClickBack");
        EngineHost.Run(1);
        Assert.False(Shown("LevelGroup"));
        Assert.Equal(0, MapManager.Instance.worldId);
        Assert.Equal(0, GameObject.Find("WorldGroup").transform.localPosition.y);
        Assert.Equal(Vector3.zero, scroll.transform.localPosition);
        Assert.Equal(Vector2.zero, scroll.panel.clipOffset);
        Assert.Equal(Vector3.zero, grid.localPosition);
        Assert.Equal(Scenes.Map, Application.loadedLevelName);
        Send("Map", "OnClickBack");
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
    }

    [Fact]
    public void Job30_ShopStartsWithCoinsAndBannerAndSlidesTheInAppPanel()
    {
        // The coin label shows the seeded 250. The in-app slide takes between 0.4 and 0.8 seconds:
        // InAppBack is hidden after 0.4 s, shown after 0.8 s with InAppPanel at x 0 and ShopPanel
        // at -1500. BackShop hides InAppBack at once and 0.8 s later the panels are back at 1500
        // and 0.
        GameSharedPref.SetCoin(250);
        Load(Scenes.Shop);
        Assert.Equal("250", Text("Coin"));
        Assert.Contains("[Admob] ShowBanner: banner shown", Output);
        Assert.Contains("[Analytics] LogScreen ShopScene", Output);
        Send("Shop", "OnClickInApp");
        EngineHost.Run(0.4f);
        Assert.False(Shown("InAppBack"));
        EngineHost.Run(0.4f);
        Assert.True(Shown("InAppBack"));
        Assert.Equal(new[] { 0f, -1500f }, new[] { X("InAppPanel"), X("ShopPanel") });
        Send("Shop", "OnClickBackShop");
        Assert.False(Shown("InAppBack"));
        EngineHost.Run(0.8f);
        Assert.Equal(new[] { 1500f, 0f }, new[] { X("InAppPanel"), X("ShopPanel") });
        Send("Shop", "OnClickBack");
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
    }

    [Fact]
    public void Job31_ItemsShowTitlePriceAndIconsOfTheirTier()
    {
        // Tier checks: life 3 costs 3000, power 80 costs 12000, kame 6 is at the top, so it shows
        // its max marker and a different price text. The icon counts follow the tier: 3 for life,
        // 6 for kame and 4 for power 80.
        GameSharedPref.SetLife(3);
        GameSharedPref.SetKame(6);
        GameSharedPref.SetPower(80);
        Load(Scenes.Shop);
        Assert.Equal("Life", Text("LifeTitle"));
        Assert.Equal("3000", Text("LifePrice"));
        Assert.Equal("12000", Text("PowerPrice"));
        Assert.Equal(EncryptManager.decode("Lg4V"), Text("KamePrice"));
        Assert.Equal(new[] { false, true, false }, new[] { Shown("LifeMax"), Shown("KameMax"), Shown("PowerMax") });
        Assert.Equal(new[] { 3, 6, 4 }, new[] { "Life", "Kame", "Power" }.Select(t => Enumerable.Range(1, 6).Count(i => Shown(t + "Icon" + i))));
    }

    [Fact]
    public void Job32_BuyingWithCoinsRaisesTheItemAndHoldsClicksDuringTheEffect()
    {
        // Life 2 with 1500 coins: confirming costs 1000 (1500 to 500), raises life to 3 and the
        // next price to 3000. The new LifeIcon3 starts at zero scale; while the effect runs a
        // click opens nothing (no Fade after 1 s), and after 3.5 s in all the icon is full size
        // and a click opens the popup again.
        GameSharedPref.SetLife(2);
        GameSharedPref.SetCoin(1500);
        Load(Scenes.Shop);
        Send("ItemLife", "OnClickBuyCoin");
        Assert.Equal(Constants.SHOP_BUY_ITEM, Text("ConfirmMessage"));
        Send("PopupConfirm", "OnClickYes");
        Assert.Equal(3, GameSharedPref.GetLife());
        Assert.Equal("500", Text("Coin"));
        Assert.Equal("3000", Text("LifePrice"));
        Assert.Contains("[Analytics] ReportEvent BuyLife", Output);
        var icon = GameObject.Find("LifeIcon3").transform;
        Assert.Equal(Vector3.zero, icon.localScale);
        EngineHost.Run(1);
        Send("ItemLife", "OnClickBuyCoin");
        Assert.False(Shown("Fade"));
        EngineHost.Run(2.5f);
        Assert.Equal(Vector3.one, icon.localScale);
        Send("ItemLife", "OnClickBuyCoin");
        Assert.True(Shown("Fade"));
    }

    [Fact]
    public void Job33_InAppBuyFailsUnpaidAndWhenPaidRaisesTheItemAndRemovesAds()
    {
        // Unpaid, the in-app buy reports InAppFail and leaves life at 3; paid, it raises life to
        // 4, reports success, stores ad removal and hides the banner.
        GameSharedPref.SetLife(3);
        Load(Scenes.Shop);
        Send("ItemLife", "OnClickBuyInApp");
        Assert.Contains("[Analytics] ReportEvent InAppFail", Output);
        Assert.Equal(3, GameSharedPref.GetLife());
        InAppManager.SetPaid(true);
        Send("ItemLife", "OnClickBuyInApp");
        Assert.Equal(4, GameSharedPref.GetLife());
        Assert.Contains("[Analytics] ReportEvent InAppSuccess", Output);
        Assert.True(GameSharedPref.IsRemoveAds());
        Assert.Contains("[Admob] HideBanner", Output);
    }

    [Fact]
    public void ShopTopTierTurnsToMaxWarnsAndAPaidTopBuyReportsWhatWasBought()
    {
        // Power 100 costs 70000, so 80000 coins leave 10000 after the buy. Reaching the top tier
        // swaps the price text and shows the max marker and sixth icon; a further coin buy only
        // opens the SHOP_MAX_ITEM confirm. The paid in-app buy then brings power to 120 with coins
        // unchanged and no [InApp] line.
        GameSharedPref.SetPower(100);
        GameSharedPref.SetCoin(80000);
        Load(Scenes.Shop);
        Assert.Equal("70000", Text("PowerPrice"));
        Send("ItemPower", "OnClickBuyCoin");
        Send("PopupConfirm", "OnClickYes");
        EngineHost.Run(3);
        Assert.Equal(EncryptManager.decode("Lg4V"), Text("PowerPrice"));
        Assert.True(Shown("PowerMax") && Shown("PowerIcon6"));
        Send("ItemPower", "OnClickBuyCoin");
        Assert.Equal(Constants.SHOP_MAX_ITEM, Text("ConfirmMessage"));
        Send("PopupConfirm", "OnClickYes");
        InAppManager.SetPaid(true);
        Send("ItemPower", "OnClickBuyInApp");
        Assert.Equal(120, GameSharedPref.GetPower());
        Assert.Equal(10000, GameSharedPref.GetCoin());
        Assert.DoesNotContain("[InApp]", Output);
        // A paid buy at the top tier reports the product bought, then raises the item and removes ads.
        GameSharedPref.SetLife(5);
        Send("ItemLife", "OnClickBuyInApp");
        Assert.Equal(6, GameSharedPref.GetLife());
        Assert.True(GameSharedPref.IsRemoveAds());
        Assert.Contains("InAppSuccess " + EncryptManager.decode("IRoUDiMbLAAZTjRbAQwcXQRPAQcRDlk=") + EncryptManager.decode("ChsIQ1tHWUlQDw=="), Output);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void TooFewCoinsTakeNothingAndSlideInTheInAppPanel()
    {
        // 999 coins is one short of the 1000 a life at tier 2 costs: confirming takes nothing and
        // within 1 s the in-app panel slides in to x 0.
        GameSharedPref.SetLife(2);
        GameSharedPref.SetCoin(999);
        Load(Scenes.Shop);
        Send("ItemLife", "OnClickBuyCoin");
        Send("PopupConfirm", "OnClickYes");
        EngineHost.Run(1);
        Assert.Equal(new[] { 2, 999 }, new[] { GameSharedPref.GetLife(), GameSharedPref.GetCoin() });
        Assert.Equal(0, X("InAppPanel"));
        Assert.True(Shown("InAppBack"));
    }

    [Fact]
    public void DefaultsAreWrittenOnceAndClearDataWipesFirst()
    {
        // The second menu load does not rewrite defaults: sound stays off and the coin value set
        // to 50 reads 150. clearData is set between LoadScene and Run(0) so it applies before the
        // scene starts; it wipes the first-start flag, so coin 100, sound on and a zero level
        // score come back.
        Load(Scenes.Menu);
        GameSharedPref.SetCoin(50);
        SoundManager.Instance.SoundOff();
        Load(Scenes.Menu);
        Assert.Equal(150, GameSharedPref.GetCoin());
        Assert.False(SoundManager.Instance.IsSoundOn);
        GameSharedPref.SetMaxCoinLevel(1, 1, 70);
        EngineHost.LoadScene(Scenes.Menu);
        Find<MenuManager>("Menu").clearData = true;
        EngineHost.Run(0);
        Assert.Equal(100, GameSharedPref.GetCoin());
        Assert.True(SoundManager.Instance.IsSoundOn);
        Assert.Equal(0, GameSharedPref.GetMaxCoinLevel(1, 1));
    }

    [Fact]
    public void FlaggedWorldStaysShutAndLevelLocksFollowTheWorldOpened()
    {
        // Even with max world 7, world 7 ignores clicks. Level locks follow the world opened: in
        // world 3, open to level 5, level 5 has the current sprite and a yellow number; in world 1
        // the same item shows the locked sprite and its click stays on the map.
        GameSharedPref.SetMaxWorld(7);
        GameSharedPref.SetLevelInWorld(3, 5);
        Load(Scenes.Map);
        Send("World7", "OnClick");
        Assert.False(Shown("LevelGroup"));
        Send("World3", "OnClick");
        Assert.Equal(EncryptManager.decode("CAcYQA0qARUfCwtxAAAKXQ=="), Find<UISprite>("Level5").spriteName);
        Assert.Equal(new Color(1, 0.94f, 0), Find<UILabel>("Level5Number").color);
        Send("Map", "OnClickBack");
        EngineHost.Run(1);
        Send("World1", "OnClick");
        Assert.Equal(EncryptManager.decode("CAcYQA0qARUfCwtxAAAKXSgDHQ8P"), Find<UISprite>("Level5").spriteName);
        Send("Level5", "OnClick");
        Assert.Equal(Scenes.Map, Application.loadedLevelName);
        Send("Level1", "OnClick");
        Assert.Equal(1, GameSharedPref.GetCurrentWorld());
    }
}
