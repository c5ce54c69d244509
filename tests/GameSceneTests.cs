/*
 * Tests the game scene's level setup, music, ads, analytics and popups by calling managers and
 * sending UI messages, then checking scene objects, saved preferences and logged lines. Logged
 * lines stand for music, sounds, ads and reports, and they build up across Play calls within one
 * test, so expected counts include every level started so far. Time advances only through
 * EngineHost.Run. Delays such as the pause's tenth of a second, the second music track's start or
 * the finish popup's 3 s lock are checked by stepping just short of them and then just past them.
 */
using System.Linq;
using Torronor;
using UnityEngine;
using Xunit;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Both are full log lines. Track2 ends in " (loop)", so only looping plays of that track are
    /// counted.
    /// </summary>
    private static readonly string Click = "PlaySound " + EncryptManager.decode("ARoZWgUbMhMFBwRF");
    private static readonly string Track2 = "PlayMusic " + EncryptManager.decode("MBsMSQ8qLw==") + " (loop)";

    private static void Defeat()
    {
        UIMainManager.Instance.ShowPopupDefeat();
        // One zero-length step lets the defeat popup finish setting up before callers assert on
        // it.
        EngineHost.Run(0);
    }

    [Fact]
    public void Job13_GameManagerLoadsTheSavedLevelLogsHidesBannerRequestsAdsAndKillsEarlierTweens()
    {
        Play(1, 1);
        // The second Play comes before level 1-1's second track would start. No Track2 line
        // appears within 20 s, which shows the earlier level's delayed tween was killed.
        EngineHost.Run(1);
        Play(2, 3);
        string level = EncryptManager.decode("LwobSwY=") + "2-3";
        Assert.NotNull(GameObject.Find(level + "(Clone)"));
        Assert.Contains("[Analytics] LogScreen MainGameScene_" + level, Output);
        // Each of the two Play calls hides the banner and requests both ad types once.
        Assert.Equal(2, Count("[Admob] HideBanner"));
        Assert.Equal(2, Count("RequestInterstitial: interstitial ready"));
        Assert.Equal(2, Count("RequestVideo: video ready"));
        EngineHost.Run(20);
        Assert.Equal(0, Count(Track2));
    }

    [Fact]
    public void Job14_LevelManagerPlaysTheTracksAndSetsUpTheBossLevel()
    {
        Play(1, 1);
        Assert.Contains("PlayMusic " + EncryptManager.decode("MBsMSQ8qLA==") + "\n", Output.Replace("\r", ""));
        // The second track starts between 20.7 and 20.9 s after the level loads.
        EngineHost.Run(20.7f);
        Assert.Equal(0, Count(Track2));
        EngineHost.Run(0.2f);
        Assert.Equal(1, Count(Track2));

        Play(1, 5);
        // On a boss level the UI root is raised to (0, 4), the HP bar is parented to it, and the
        // camera offset drops to -1.55.
        Assert.Equal(new Vector3(0, 4), GameObject.Find(Scenes.UIRoot).transform.localPosition);
        Assert.Equal(Scenes.UIRoot, BossHP.Instance.transform.parent.name);
        Assert.Equal(-1.55f, SmoothFollow.Instance.offset.y);
        string boss2 = "PlayMusic " + EncryptManager.decode("IQAeXTU3") + " (loop)";
        Assert.Contains("PlayMusic " + EncryptManager.decode("IQAeXTU0"), Output);
        // The boss's looping track starts between 18.1 and 18.3 s.
        EngineHost.Run(18.1f);
        Assert.Equal(0, Count(boss2));
        EngineHost.Run(0.2f);
        Assert.Equal(1, Count(boss2));

        var manager = LevelManager.Instance;
        manager.LimitBeam = 2;
        // UpdateLimitBeam subtracts one and stops at zero: 2 goes to 1, then 0, then stays 0.
        manager.UpdateLimitBeam();
        Assert.Equal(1, manager.LimitBeam);
        manager.UpdateLimitBeam();
        manager.UpdateLimitBeam();
        Assert.Equal(0, manager.LimitBeam);
        manager.EndBoss();
        Assert.True(ControllerManager.Instance.gameOver);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Job15_PauseShowsSettingsATenthLaterUnlessAPopupIsOpenOrTheGameIsOver()
    {
        Play(1, 1);
        var ui = UIMainManager.Instance;
        ui.ShowRoot();
        // While the root UI is shown, pause does nothing, not even the click sound.
        Send("ButtonPause", "OnClick");
        Assert.Equal(0, Count(Click));
        ui.HideRoot();
        ControllerManager.Instance.gameOver = true;
        Send("ButtonPause", "OnClick");
        EngineHost.Run(0.2f);
        Assert.Null(GameObject.Find("SettingsPanel"));
        ControllerManager.Instance.gameOver = false;
        Send("ButtonPause", "OnClick");
        // Settings appear between 0.04 and 0.14 s after the click. They hide the joystick and
        // freeze time until closed.
        EngineHost.Run(0.04f);
        Assert.Null(GameObject.Find("SettingsPanel"));
        EngineHost.Run(0.1f);
        Assert.NotNull(GameObject.Find("SettingsPanel"));
        Assert.Null(GameObject.Find("JoyStick"));
        Assert.Equal(0, Time.timeScale);
        Send("PopupSettings", "OnClickClose");
        Assert.Null(GameObject.Find("SettingsPanel"));
        Assert.NotNull(GameObject.Find("JoyStick"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Job16_VictoryFromTheFinishPopupSavesTheScoreAndOpensTheNextWorldOnTheMap()
    {
        Play(1, 5);
        // The label shows 77, not the 50 coins eaten, and the map later shows the same 77 as level
        // 5's best score.
        ControllerManager.Instance.totalCoinEat = 50;
        UIMainManager.Instance.ShowPopupFinishBoss(3);
        EngineHost.Run(3.6f);
        Send("PopupFinishBoss", "OnClickRecieve");
        Assert.Equal("77", Find<UILabel>("VictoryCoin").text);
        Load(Scenes.Map);
        Assert.Equal("world2", Find<UISprite>("World2").spriteName);
        // World 2 gets its unlocked sprite, while world 3 keeps a sprite name built from a decoded
        // prefix plus its number.
        Assert.Equal(EncryptManager.decode("CAcYQA0qABEZMQNHEQ4bQhIw") + 3, Find<UISprite>("World3").spriteName);
        Send("World1", "OnClick");
        Assert.Equal("77", Find<UILabel>("Level5Score").text);
    }

    [Fact]
    public void Job17_DefeatStopsTheMusicShowsCoinsReportsAndEachButtonShowsAnAdAndLoads()
    {
        string[] buttons = { "OnClickHome", "OnClickMap", "OnClickReplay" };
        string[] scenes = { Scenes.Menu, Scenes.Map, Scenes.Game };
        // Every round replays 1-2, so counted lines grow by one per round. Each button loads its
        // own scene and shows one interstitial.
        for (int i = 0; i < 3; i++)
        {
            Play(1, 2);
            ControllerManager.Instance.totalCoinEat = 7;
            Defeat();
            Assert.Equal(i + 1, Count("StopMusic " + EncryptManager.decode("MBsMSQ8qLA==")));
            Assert.Equal("7", Find<UILabel>("DefeatCoin").text);
            Assert.Null(GameObject.Find("JoyStick"));
            Send("PopupDefeat", buttons[i]);
            Assert.Equal(scenes[i], Application.loadedLevelName);
            Assert.Null(GameObject.Find("PopupDefeat"));
            Assert.Equal(i + 1, Count("ShowInterstitial: interstitial shown"));
        }
        Assert.Equal(3, Count("PlaySound " + EncryptManager.decode("BwoLSwsB")));
        // The failure report holds the level, the 7 coins and the time 01:30, joined by decoded
        // separators.
        Assert.Equal(3, Count("ReportEvent LevelFail " + EncryptManager.decode("LwobSwZVKxEAAgJKQlU=") + "1-2"
            + EncryptManager.decode("HxNNbQUcA1AsDxMOWA==") + 7 + EncryptManager.decode("HxNNegMYCFBT") + "01:30"));
    }

    [Fact]
    public void Job18_ReviveWithAVideoSpawnsThePlayerAtBeginPointAndResumes()
    {
        // Two lives and removed ads make the shop button revive through a rewarded video.
        GameSharedPref.SetLife(2);
        GameSharedPref.RemoveAds();
        Play(1, 1);
        ControllerManager.Instance.gameOver = true;
        Defeat();
        Send("PopupDefeat", "OnClickShop");
        Assert.Contains("[Admob] ShowVideo: video shown", Output);
        Assert.Null(GameObject.Find("PopupRoot"));
        var player = ControllerManager.GetSongoku().transform;
        // On revive the player is re-parented under Pool at BeginPoint, the camera follows it
        // again, and gameOver is cleared without using a life.
        Assert.Equal("Pool", player.parent.name);
        Assert.Equal(BeginPoint.Instance.transform.position, player.position);
        Assert.Same(player, SmoothFollow.Instance.target);
        Assert.True(SmoothFollow.Instance.active);
        Assert.False(ControllerManager.Instance.gameOver);
        Assert.Equal(2, ControllerManager.Instance.life);
        Assert.NotNull(GameObject.Find("JoyStick"));
        // The revive restarts the second track on a loop.
        Assert.Equal(1, Count(Track2));
    }

    [Fact]
    public void Job19_FinishPopupShowsTheStarsSavesTheRewardAndOpensVictoryOnlyAfter3s()
    {
        Play(1, 5);
        UIMainManager.Instance.ShowPopupFinishBoss(3);
        Assert.NotNull(GameObject.Find("Star3"));
        Assert.Null(GameObject.Find("Star4"));
        // The reward is recorded as soon as the popup opens, before any click.
        Assert.True(GameSharedPref.IsRecieveKillBoss(3));
        EngineHost.Run(2.9f);
        // A click at 2.9 s is ignored. At 3.6 s the button has reached y -293 and the click opens
        // the victory popup.
        Send("PopupFinishBoss", "OnClickRecieve");
        Assert.Null(GameObject.Find("PopupVictory"));
        EngineHost.Run(0.7f);
        Assert.Equal(-293, GameObject.Find("ButtonRecieve").transform.localPosition.y, 3);
        Send("PopupFinishBoss", "OnClickRecieve");
        Assert.Null(GameObject.Find("PopupFinishBoss"));
        Assert.NotNull(GameObject.Find("PopupVictory"));
    }

    [Fact]
    public void Job20_ConfirmShowsTextRunsTheChosenCallbackAndFadesAfterTheReverseTween()
    {
        Play(1, 1);
        string log = "";
        foreach (var button in new[] { "OnClickYes", "OnClickNo", "OnClickExit" })
        {
            // Yes runs the first callback, while No and Exit both run the second, which gives
            // "ynn".
            PopupConfirm.Instance.Show("T", "M", () => log += "y", () => log += "n");
            EngineHost.Run(0.4f);
            Assert.Equal("T", Find<UILabel>("ConfirmTitle").text);
            Assert.Equal("M", Find<UILabel>("ConfirmMessage").text);
            Assert.Equal(Vector3.zero, GameObject.Find("ConfirmPanel").transform.localPosition);
            Send("PopupConfirm", button);
            EngineHost.Run(0.2f);
            // After a click the fade exists 0.2 s later and is gone by 0.4 s, with the panel back
            // off-screen at y -1000.
            Assert.NotNull(GameObject.Find("Fade"));
            EngineHost.Run(0.2f);
            Assert.Null(GameObject.Find("Fade"));
            Assert.Equal(new Vector3(0, -1000), PopupConfirm.Instance.panelPopup.transform.localPosition);
        }
        Assert.Equal("ynn", log);
        // Only two of the three buttons play the click sound.
        Assert.Equal(2, Count(Click));
    }

    [Fact]
    public void Job21_PanelHelpShowsOneMessageUntilHidden()
    {
        Play(1, 1);
        var help = PanelHelp.Instance;
        help.Show("a");
        // A Show while the panel is already showing keeps the first message. Only after Hide does
        // new text appear.
        help.Show("b");
        Assert.Equal("a", help.txtHelp.text);
        Assert.Equal(new Vector3(0, -2.76f, 10), help.transform.localPosition);
        help.Hide();
        Assert.Equal(new Vector3(0, -10, 10), help.transform.localPosition);
        help.Show("b");
        Assert.Equal("b", help.txtHelp.text);
    }

    [Fact]
    public void Job22_BossHPShowsTheWorldsAvatarAndTheShareOfHPLeft()
    {
        string[] avatars = { EncryptManager.decode("FwoDXQIcAxgIADhPFA4NTwU="), EncryptManager.decode("EwYOQQYaMhEfDxNPEA=="), EncryptManager.decode("FQoKSx4UMhEfDxNPEA=="), null };
        for (int world = 1; world <= 4; world++)
        {
            Play(world, 5);
            EngineHost.Run(0);
            // Worlds 1 to 3 each have an avatar sprite, while world 4 has none.
            Assert.Equal(avatars[world - 1], Find<tk2dSprite>("BossAvatar").spriteName);
        }
        BossHP.Instance.Show(30, 120);
        // The bar's clip width is the remaining HP share: 30 / 120 = 0.25.
        Assert.Equal(0.25f, Find<tk2dClippedSprite>("BossBar").ClipRect.width);
    }

    [Fact]
    public void Job44_GooglePlusStaysClosedOnAnOrdinaryLevel()
    {
        Play(2, 3);
        GameManager.Instance.ShowGooglePlus();
        Assert.DoesNotContain("GooglePlus", Output);
        Assert.DoesNotContain("OpenURL", Output);
    }

    [Fact]
    public void ReviveFallsBackToTheInterstitialThenOnlyOnceAndNeedsAnAd()
    {
        string title = EncryptManager.decode("NA4fXAMbCg==");
        Play(1, 1);
        // Using the video up front makes the shop button fall back to the interstitial, which
        // revives once and closes the popup.
        AdmobManager.Instance.ShowVideo();
        Defeat();
        Send("PopupDefeat", "OnClickShop");
        Assert.Contains("ShowInterstitial: interstitial shown", Output);
        Assert.Null(GameObject.Find("PopupDefeat"));
        // A second defeat in the same level gets no second fallback and shows a confirm dialog
        // instead.
        Defeat();
        Send("PopupDefeat", "OnClickShop");
        Assert.Equal(title, Find<UILabel>("ConfirmTitle").text);
        Assert.Equal(EncryptManager.decode("MAAfXBNUTSkGG0dNAwFZQRkDC0wWSxUFFxZTBg0ACk1eDwdNBBwcCQ=="), Find<UILabel>("ConfirmMessage").text);
        // In a fresh level with both ads already used, a different message appears and the defeat
        // popup stays open. The single Track2 line comes from the one revive that succeeded.
        Play(1, 1);
        AdmobManager.Instance.ShowVideo();
        AdmobManager.Instance.ShowInterstitial();
        Defeat();
        Send("PopupDefeat", "OnClickShop");
        Assert.Equal(EncryptManager.decode("MAAfXBNUTTMIAEBaQhsWDgUKBAUSS0MNFVMHAQoQTxlHBxA="), Find<UILabel>("ConfirmMessage").text);
        Assert.NotNull(GameObject.Find("PopupDefeat"));
        Assert.Equal(1, Count(Track2));
    }

    [Fact]
    public void FinishPopupMakesOnlyEarlierStarsOpaqueAndAtFiveStarsWaitsForMainFull()
    {
        Play(1, 5);
        var stars = UIMainManager.Instance.popupFinishBoss.GetComponent<PopupFinishBoss>().stars;
        // Transparent stars with idle tweens: only the popup's own code can make them opaque.
        foreach (var star in stars)
        {
            // Resetting alpha and disabling the tweens means any opaque star must have been set by
            // the popup.
            star.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
            star.GetComponent<TweenAlpha>().enabled = false;
        }
        UIMainManager.Instance.ShowPopupFinishBoss(5);
        EngineHost.Run(5);
        foreach (var star in stars.Take(4))
        {
            Assert.Equal(1, star.GetComponent<UISprite>().color.a);
            Assert.Null(star.GetComponent<TweenAlpha>());
            Assert.Null(star.GetComponent<TweenScale>());
        }
        // The fifth star stays transparent with its scale tween waiting, and the receive button
        // stays hidden at y -600 until ShowMainFull.
        Assert.Equal(0, stars[4].GetComponent<UISprite>().color.a);
        Assert.NotNull(stars[4].GetComponent<TweenScale>());
        Assert.Equal(-600, GameObject.Find("ButtonRecieve").transform.localPosition.y);
        Send("PopupFinishBoss", "ShowLight");
        Send("PopupFinishBoss", "ShowMainFull");
        // After ShowMainFull, a click at 1.9 s is still ignored. By 2.5 s the light is gone and
        // the click opens the victory popup.
        EngineHost.Run(1.9f);
        Send("PopupFinishBoss", "OnClickRecieve");
        Assert.Null(GameObject.Find("PopupVictory"));
        EngineHost.Run(0.6f);
        Assert.Null(GameObject.Find("FinishLight"));
        Send("PopupFinishBoss", "OnClickRecieve");
        Assert.NotNull(GameObject.Find("PopupVictory"));
    }

    [Fact]
    public void VictorySavesOnlyAHigherScoreAndOpensTheNextLevelOrWorldOnlyFromTheFrontier()
    {
        // The setup saves 100 coins for 1-2, makes level 2 the frontier in world 1, and opens up
        // to world 3.
        GameSharedPref.SetMaxCoinLevel(1, 2, 100);
        GameSharedPref.SetLevelInWorld(1, 2);
        GameSharedPref.SetMaxWorld(3);
        foreach (var level in new[] { 2, 1 })
        {
            Play(1, level);
            UIMainManager.Instance.ShowPopupVictory();
        }
        Play(1, 5);
        UIMainManager.Instance.ShowPopupVictory();
        // Winning world 1's boss level leaves max world at 3, because world 1 is not the frontier
        // world.
        Assert.Equal(3, GameSharedPref.GetMaxWorld());
        Load(Scenes.Map);
        Send("World1", "OnClick");
        // Replaying 1-2 with fewer coins keeps 100, while 1-1 records its first score of 27.
        Assert.Equal("100", Find<UILabel>("Level2Score").text);
        Assert.Equal("27", Find<UILabel>("Level1Score").text);
        // Level 3 and Level 4 carry different sprite names, so only the level after the frontier
        // was opened.
        Assert.Equal(EncryptManager.decode("CAcYQA0qARUfCws="), Find<UISprite>("Level3").spriteName);
        Assert.Equal(EncryptManager.decode("CAcYQA0qARUfCwtxDgAaRQ=="), Find<UISprite>("Level4").spriteName);
    }
}
