/*
 * Sets up everything the game expects to find. ServeAds fills the example ad server with JSON
 * answers and blank images, and Register gives EngineHost one builder per scene plus
 * RegisterAssets. RegisterAssets makes the named prefabs: the boss HP bar, the more-games item,
 * the pool's prefabs, and one LevelManager per world and level, with a boss in each world's last
 * level. The scene builders create objects and fill the fields their scripts read. BuildGame
 * copies the pool list that RegisterAssets fills, so RegisterAssets must run before the Game scene
 * is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using Torronor;
using UnityEngine;

/// <summary>
/// The host's part: builds, for each scene, the objects its scene file would hold, and registers
/// the prefabs and textures that the game loads by name. Names the code looks up are made by the
/// same EncryptManager.decode call as the line that looks them up. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    public const string Loading = "Loading";
    public const string MoreGames = "MoreGames";
    /// <summary>
    /// These names are decoded once, when the class is first used. The same values are used to
    /// register scenes and to set the more-games back scene.
    /// </summary>
    public static readonly string Menu = EncryptManager.decode("LgoDWzkWCB4M");
    public static readonly string Map = EncryptManager.decode("Lg4dfQkQAxU=");
    public static readonly string Shop = EncryptManager.decode("MAcCXjkWCB4M");
    public static readonly string Game = EncryptManager.decode("Lg4EQC0UABU6DQJABw==");
    public static readonly string Player = EncryptManager.decode("MAADSQUeGCAFDx5LEA==");
    public static readonly string UIRoot = EncryptManager.decode("ODokcw==");
    /// <summary>
    /// Worlds must match the six entries of BossTypes, which Boss indexes by world − 1. The fifth
    /// of the Levels in each world is the boss level.
    /// </summary>
    public const int Worlds = 6, Levels = 5;

    /// <summary>
    /// A 1x1 transparent PNG: the blank placeholder for every picture.
    /// </summary>
    public static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    /// <summary>
    /// A straight line from (0, 0) to (1, 1). The map and the shop share this one instance.
    /// </summary>
    private static readonly AnimationCurve Linear = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    /// <summary>
    /// Stays null until RegisterAssets runs. After that it lists the pooled prefabs in the order
    /// they were made.
    /// </summary>
    private static List<Transform> poolPrefabs;

    public static void Register(AdServer server)
    {
        // RegisterAssets is handed to EngineHost.Build rather than called here. The MoreGames
        // builder captures the server so the HTTP client can be pointed at its address.
        EngineHost.Build(RegisterAssets);
        EngineHost.RegisterScene(Loading, BuildLoading);
        EngineHost.RegisterScene(Menu, BuildMenu);
        EngineHost.RegisterScene(Map, BuildMap);
        EngineHost.RegisterScene(Shop, BuildShop);
        EngineHost.RegisterScene(Game, BuildGame);
        EngineHost.RegisterScene(MoreGames, () => BuildMoreGames(server));
    }

    /// <summary>
    /// Ads, game info and the more-games list that the example's ad server answers with.
    /// </summary>
    public static void ServeAds(AdServer server)
    {
        // Builds three ad entries. For example, i = 2 gives _id `ad2`, name `Game 2` and a small
        // image at server.Url + `img/ad2-small.png`. The parts are joined directly, so server.Url
        // must end with a separator for the paths to be valid.
        string ads = string.Join(",", Enumerable.Range(1, 3).Select(i =>
            "{\"_id\":\"ad" + i + "\",\"gameName\":\"Game " + i + "\",\"smallImageUrl\":\"" + server.Url + "img/ad" + i + "-small.png\"," +
            "\"bigImageUrl\":\"" + server.Url + "img/ad" + i + "-big.png\",\"icon\":\"" + server.Url + "img/ad" + i + "-icon.png\"," +
            "\"url\":\"" + server.Url + "store/game" + i + "\",\"adStatus\":true,\"isMoregame\":true,\"status\":true}"));
        // The all-ads and more-games routes return the same three ads.
        server.SetRoute(RouterAds.GET_ALL_ADS, "{\"status\":true,\"data\":[" + ads + "]}");
        server.SetRoute(RouterAds.GET_MOREGAMES, "{\"status\":true,\"data\":[" + ads + "]}");
        server.SetRoute(RouterAds.GET_ACTIVE_GAME, "{\"status\":true,\"data\":{\"timeChange\":5,\"displayType\":\"order\"}}");
        // The served game config is version 2 without a forced update. BuildMoreGames sets the
        // game's own version to 1.
        server.SetRoute(RouterAds.GET_GAME_INFO, "{\"status\":true,\"data\":{\"_id\":\"game0\",\"gameName\":\"This game\",\"gPlus\":\"" + server.Url + "plus\"," +
            "\"gameConfig\":{\"version\":2,\"forceUpdate\":false,\"message\":\"Version 2 is out\",\"url\":\"" + server.Url + "store/game0\"}}}");
        server.SetRoute(RouterAds.AD_GAME_LOGS, "{\"status\":true}");
        // Registers nine images, three sizes for each of the three ads. Their paths are the ones
        // the JSON above points to, and each is the blank PNG.
        foreach (var i in Enumerable.Range(1, 3))
            foreach (var kind in new[] { "small", "big", "icon" }) server.SetImage("img/ad" + i + "-" + kind + ".png", BlankPng);
    }

    /// <summary>
    /// SetParent with worldPositionStays false, so x and y are offsets from the parent. With no
    /// parent the object is a root. The active state is set last, after parenting and position.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component is added after Make has already set the object active or inactive.
    /// </summary>
    private static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component
    {
        return Make(name, parent, x, y, active).AddComponent<T>();
    }

    private static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        var label = Make<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Objects made here have no parent and no position. They serve as prefabs registered under
    /// their own names.
    /// </summary>
    private static GameObject Asset(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    private static void RegisterAssets()
    {
        var blank = new Texture2D(BlankPng) { name = "blank" };
        // One blank texture, registered under a decoded name.
        EngineHost.RegisterAsset(EncryptManager.decode("DQoacQ0UABU="), blank);

        var bossHP = Asset(EncryptManager.decode("Kx8vQRkG"), typeof(BossHP));
        var hp = bossHP.GetComponent<BossHP>();
        // The avatar and the clipped bar are children of the prefab, with the bar one unit to the
        // right.
        hp.avatar = Make<tk2dSprite>("BossAvatar", bossHP.transform);
        hp.barChild = Make<tk2dClippedSprite>("BossBar", bossHP.transform, 1, 0);
        EngineHost.RegisterAsset(bossHP.name, bossHP);

        var item = Asset("MoreGameItem", typeof(MoreGameItem));
        // The name label sits 60 units below the item. BuildMoreGames loads this prefab by the
        // same name `MoreGameItem`.
        item.GetComponent<MoreGameItem>().txtName = Label("GameName", item.transform, "", 0, -60);
        item.GetComponent<MoreGameItem>().image = Make<UITexture>("GameIcon", item.transform);
        EngineHost.RegisterAsset(item.name, item);

        // The list is made new each time, so a second call does not duplicate entries.
        poolPrefabs = new List<Transform>();
        var player = Character(Asset(Player, typeof(Songoku)));
        var kame = Asset("KameBullet", typeof(BulletKame), typeof(BoxCollider2D));
        // This tag is what Program.Hit matches for `hit OBJECT BulletPlayer`, and what EnemyAI
        // despawns on contact.
        kame.tag = Tags.BULLET_PLAYER;
        var helper = Character(Asset("Helper", typeof(EnemyAI), typeof(EnemyController2D)));
        // The helper starts with 20 HP. Each player hit takes off the player's attack value.
        helper.GetComponent<EnemyAI>().HP = 20;
        // Six boss bullet prefabs, each with BulletBoss and a BoxCollider2D. Only the first is
        // given to the bosses.
        var bullets = new[] { "OC0YQgYQGS0rARRdUA==", "OC0YQgYQGS0rARRdVg==", "OC0YQgYQGS0rARRdUQ==", "OC0YQgYQGS0rARRdVw==", "OC0YQgYQGS0rARRdVA==", "OC0YQgYQGTIGHRRzNAoeSwMO" }
            .Select(name => Asset(EncryptManager.decode(name), typeof(BulletBoss), typeof(BoxCollider2D))).ToList();
        // The player, kame bullet, helper and bullets are both registered by name and added to the
        // pool list.
        foreach (var go in new[] { player, kame, helper }.Concat(bullets)) PoolPrefab(go);
        // Three decoded effect names plus the explosion names become bare pooled objects without
        // components.
        foreach (var name in new[] { EncryptManager.decode("OC0ITwco"), EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), EncryptManager.decode("OCoLSA8WGS06GgZc") }.Concat(Constants.ExplosionArrs))
            PoolPrefab(Asset(name));

        // Makes 6 × 5 = 30 level prefabs, each named a decoded prefix plus `world-level`, such as
        // the prefix followed by `2-5`. Every level gets 90 seconds, and only level 5 is a boss
        // level.
        for (int world = 1; world <= Worlds; world++)
        {
            for (int level = 1; level <= Levels; level++)
            {
                var root = Asset(EncryptManager.decode("LwobSwY=") + world + "-" + level, typeof(LevelManager));
                var manager = root.GetComponent<LevelManager>();
                manager.levelBoss = level == Levels;
                manager.time = 90;
                if (manager.levelBoss) Boss(world, root.transform, helper, bullets[0].transform);
                EngineHost.RegisterAsset(root.name, root);
            }
        }
    }

    /// <summary>
    /// Adds the components every character here carries, with a 1 × 2 collider. It returns the same
    /// object so calls can be chained.
    /// </summary>
    private static GameObject Character(GameObject go)
    {
        go.AddComponent<SkeletonAnimation>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        go.AddComponent<PlatformerMotor2D>();
        return go;
    }

    private static void PoolPrefab(GameObject go)
    {
        EngineHost.RegisterAsset(go.name, go);
        poolPrefabs.Add(go.transform);
    }

    /// <summary>
    /// Indexed by world − 1: world 1 gets BossTenshinhan and world 6 gets BossAI.
    /// </summary>
    private static readonly Type[] BossTypes = { typeof(BossTenshinhan), typeof(BossPicollo), typeof(BossVegeta), typeof(Boss4), typeof(Boss5), typeof(BossAI) };

    /// <summary>
    /// Values are looked up by field name in Boss and converted to the field's type. A `ratioExp`
    /// int field, for example, receives 70.
    /// </summary>
    private static readonly Dictionary<string, float> BossSettings = new Dictionary<string, float>
    {
        { "HP", 100 }, { "bulletSpeed", 10 }, { "fireRate", 0.5f }, { "timeSpawnBeam", 5 }, { "timeSpawnEnemy", 5 },
        { "timeShoot", 2 }, { "timeTeleportMin", 3 }, { "timeTeleportMax", 5 }, { "timeSpawn", 6 }, { "timeBeamMin", 5 },
        { "timeBeamMax", 8 }, { "ratioExp", 70 }
    };

    /// <summary>
    /// The world's boss, set up as its prefab would be: its points stand beside it in the level
    /// (on the ground, or 4 units up for the flying ones), its gun tip and fire effects are its
    /// children, its helpers and bullets are the pool's prefabs.
    /// </summary>
    private static void Boss(int world, Transform level, GameObject helper, Transform bullet)
    {
        // The boss stands in the level four units right of its origin. It gets the character
        // components first, then its boss type and an EnemyController2D.
        var boss = (EnemyBase)Character(Make(BossTypes[world - 1].Name, level, 4, 0)).AddComponent(BossTypes[world - 1]);
        boss.gameObject.AddComponent<EnemyController2D>();
        int point = 0;
        // Reflection fills the public fields an inspector would show. Fields marked
        // HideInInspector, such as enemyTrans and enm2D, are left for the boss's own code.
        foreach (var field in boss.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetCustomAttribute<HideInInspector>() == null))
        {
            string name = field.Name;
            // Points line up at x = −6, −3, 0, 3, 6 and wrap after five. For example, the sixth
            // point (point = 5) goes back to −6. A name containing `fly` in any case, or `Bullet`,
            // lifts the point to y = 4.
            float x = -6 + 3 * (point % 5), y = name.ToLower().Contains("fly") || name.Contains("Bullet") ? 4 : 0;
            if (field.FieldType == typeof(Transform))
            {
                // gunTip is parented to the boss one unit ahead of it. Every other point stands in
                // the level.
                var parent = name == "gunTip" ? boss.transform : level;
                field.SetValue(boss, Make(name, parent, name == "gunTip" ? 1 : x, y).transform);
                // Only Transform fields advance the counter, gunTip included.
                point++;
            }
            else if (field.FieldType == typeof(List<Transform>))
                field.SetValue(boss, Enumerable.Range(1, 3).Select(i => Make(name + i, level, -6 + 3 * i, name == "points" ? 4 : 0).transform).ToList());
            else if (field.FieldType == typeof(GameObject)) field.SetValue(boss, Make(name, boss.transform, 0, 0, false));
            else if (field.FieldType == typeof(List<EnemyAI>)) field.SetValue(boss, new List<EnemyAI> { helper.GetComponent<EnemyAI>() });
            else if (field.FieldType == typeof(List<BulletBoss>)) field.SetValue(boss, new List<BulletBoss> { bullet.GetComponent<BulletBoss>() });
            else if (field.FieldType == typeof(string) && name.EndsWith("Animation")) field.SetValue(boss, name.Replace("Animation", ""));
            else if (BossSettings.ContainsKey(name)) field.SetValue(boss, Convert.ChangeType(BossSettings[name], field.FieldType));
            else if (name == "numberStar") field.SetValue(boss, Math.Min(world + 2, 5));
        }
        var ai = boss as BossAI;
        // Only the BossAI of world 6 passes this test, and only it spawns child enemies.
        if (ai != null) ai.spawnChildEnemy = true;
    }

    /// <summary>
    /// The fade and the panel both tween in over 0.3 s, from alpha 0 and from 1000 units below.
    /// Both tweens start disabled, so nothing moves until the popup plays them. Menu, Shop and Game
    /// each build their own copy.
    /// </summary>
    private static void BuildConfirm()
    {
        var popup = Make<PopupConfirm>("PopupConfirm");
        popup.fade = Make("Fade", popup.transform);
        popup.tweenAlpha = popup.fade.AddComponent<TweenAlpha>();
        popup.fade.AddComponent<UISprite>();
        popup.tweenAlpha.from = 0;
        popup.tweenAlpha.duration = 0.3f;
        popup.panelPopup = Make("ConfirmPanel", popup.fade.transform, 0, -1000);
        popup.tweenPosition = popup.panelPopup.AddComponent<TweenPosition>();
        popup.tweenPosition.from = new Vector3(0, -1000);
        popup.tweenPosition.duration = 0.3f;
        popup.tweenAlpha.enabled = popup.tweenPosition.enabled = false;
        popup.txtTitle = Label("ConfirmTitle", popup.panelPopup.transform, "", 0, 100);
        popup.txtMessage = Label("ConfirmMessage", popup.panelPopup.transform);
    }

    private static void BuildLoading()
    {
        var loading = Make<LoadingManager>("Loading");
        // The light and the full image start hidden; the light carries the Rotate component.
        loading.light = Make("Light", loading.transform, 0, 0, false);
        loading.rotate = loading.light.AddComponent<Rotate>();
        loading.full = Make("Full", loading.transform, 0, 0, false);
    }

    private static void BuildMenu()
    {
        var menu = Make<MenuManager>("Menu");
        menu.buttonSound = Make<UISprite>("ButtonSound", menu.transform, -200, -300);
        menu.buttonMusic = Make<UISprite>("ButtonMusic", menu.transform, 200, -300);
        // Only the object with OpenIABEventManager is made; no fields are set on it.
        Make<OpenIABEventManager>("OpenIABEventManager");
        BuildConfirm();
    }

    private static void BuildMap()
    {
        var map = Make<MapManager>("Map");
        map.curve = Linear;
        map.worldGroup = Make("WorldGroup", map.transform).transform;
        map.scrollView = Make<UIScrollView>("WorldScroll", map.worldGroup);
        map.scrollView.gameObject.AddComponent<UIPanel>();
        map.levelWorldList = new List<Transform>();
        map.dotList = new List<GameObject>();
        // One world past the playable ones is locked: it shows and ignores clicks.
        for (int id = 1; id <= Worlds + 1; id++)
        {
            // Worlds are 400 units apart, so World3 sits at x = 800.
            var world = Make<MapItemWorld>("World" + id, map.scrollView.transform, 400 * (id - 1), 0);
            world.gameObject.AddComponent<UISprite>().spriteName = "world" + id;
            world.worldId = id;
            // Only the extra seventh world is locked.
            world.worldLock = id > Worlds;
            world.mapName = "World " + id;
            world.txtWorldName = Label("World" + id + "Name", world.transform, world.mapName, 0, -150);
            map.levelWorldList.Add(world.transform);
            // Dots are 50 units apart and start hidden: Dot1 at x = −150, Dot7 at x = 150.
            map.dotList.Add(Make("Dot" + id, map.transform, 50 * id - 200, -300, false));
        }
        // The back effect is a child of the first world.
        map.effectBack = Make("EffectBack", map.levelWorldList[0]).transform;
        // The level panel starts hidden, 1000 units below.
        map.levelGroup = Make("LevelGroup", map.transform, 0, -1000, false).transform;
        map.txtRuntime = Label("LevelTitle", map.levelGroup, "", 0, 300);
        map.scrollViewChild = Make<UIScrollView>("LevelScroll", map.levelGroup);
        map.scrollViewChild.gameObject.AddComponent<UIPanel>();
        map.gridChild = Make<UIGrid>("LevelGrid", map.scrollViewChild.transform);
        map.levelItemList = new List<GameObject>();
        for (int id = 1; id <= Levels; id++)
        {
            // Levels are 250 units apart inside the grid, and Level5 is the boss level.
            var item = Make<MapItemLevel>("Level" + id, map.gridChild.transform, 250 * (id - 1), 0);
            item.gameObject.AddComponent<UISprite>();
            item.level = id;
            item.levelBoss = id == Levels;
            item.txtScore = Label("Level" + id + "Score", item.transform, "", 0, -80);
            item.txtLevel = Label("Level" + id + "Number", item.transform);
            map.levelItemList.Add(item.gameObject);
        }
    }

    private static void BuildShop()
    {
        var shop = Make<ShopManager>("Shop");
        shop.txtCoin = Label("Coin", shop.transform, "", 0, 300);
        shop.shop = Make("ShopPanel", shop.transform).transform;
        // The in-app panel waits 1500 units to the right, and its back button starts hidden.
        shop.shopInApp = Make("InAppPanel", shop.transform, 1500, 0).transform;
        shop.buttonShop = Make("InAppBack", shop.transform, -500, 300, false);
        shop.animCurve = Linear;
        // The three flying icons share one starting point.
        shop.IconHeart = Make<UISprite>("FlyingHeart", shop.transform, -622, -597).transform;
        shop.IconKame = Make<UISprite>("FlyingKame", shop.transform, -622, -597).transform;
        shop.IconPower = Make<UISprite>("FlyingPower", shop.transform, -622, -597).transform;
        foreach (ShopItemType type in Enum.GetValues(typeof(ShopItemType)))
        {
            // One row per ShopItemType value, 200 units apart: value 0 at y = 200, 1 at 0, 2 at
            // −200.
            var item = Make<ShopItem>("Item" + type, shop.shop, 0, 200 - 200 * (int)type);
            item.title = type.ToString();
            item.type = type;
            item.txtTitle = Label(type + "Title", item.transform, "", -300, 0);
            item.txtCoin = Label(type + "Price", item.transform, "", 300, 0);
            item.maxSprite = Make(type + "Max", item.transform, 400, 0);
            // Six slots at x = 60·i − 150, that is −90 to 210, each holding one icon. iconList
            // keeps the icons, not the slots.
            item.iconList = Enumerable.Range(1, 6).Select(i => Make<UISprite>(type + "Icon" + i, Make(type + "Slot" + i, item.transform, 60 * i - 150, -50).transform).gameObject).ToList();
        }
        BuildConfirm();
    }

    private static void BuildGame()
    {
        Make<GameManager>("GameManager");
        // The root's name is the decoded UIRoot, and the help panel, life icon, pause button and
        // joystick hang under it.
        var uiRoot = Make(UIRoot);
        Make(EncryptManager.decode("Mw4DSwYhBB0MHA=="));
        var help = Make<PanelHelp>("PanelHelp", uiRoot.transform, 0, -10);
        help.txtHelp = Make<tk2dTextMesh>("HelpText", help.transform);
        var lifeIcon = Make<LifeAndPowerIcon>("LifeIcon", uiRoot.transform, -6, 3);
        lifeIcon.child = Make("LifeIconFull", lifeIcon.transform);

        var ui = Make<UIMainManager>("UIMain");
        ui.buttonPause = Make<tk2dButton>("ButtonPause", uiRoot.transform, 4, 3);
        // Every popup starts hidden under this inactive root.
        ui.uiRoot = Make("PopupRoot", ui.transform, 0, 0, false);
        ui.blockUI = Make("BlockUI", ui.uiRoot.transform, 0, 0, false);
        var settings = Make<PopupSettings>("PopupSettings", ui.uiRoot.transform);
        settings.panel = Make("SettingsPanel", settings.transform, 0, 0, false);
        ui.popupVictory = Make("PopupVictory", ui.uiRoot.transform, 0, 0, false);
        ui.popupVictory.AddComponent<PopupVictory>().txtCoin = Label("VictoryCoin", ui.popupVictory.transform);
        ui.popupDefeat = Make("PopupDefeat", ui.uiRoot.transform, 0, 0, false);
        var defeat = ui.popupDefeat.AddComponent<PopupDefeat>();
        defeat.txtCoin = Label("DefeatCoin", ui.popupDefeat.transform);
        defeat.gridButton = Make<UIGrid>("DefeatButtons", ui.popupDefeat.transform, 0, -200);
        defeat.panelButton = defeat.gridButton.transform;
        ui.popupFinishBoss = Make("PopupFinishBoss", ui.uiRoot.transform, 0, 0, false);
        var finish = ui.popupFinishBoss.AddComponent<PopupFinishBoss>();
        finish.buttonTouch = Make("ButtonRecieve", finish.transform, 0, -600).transform;
        finish.lightS = Make("FinishLight", finish.transform, 0, 0, false);
        finish.mainFull = Make("FinishFull", finish.transform, 0, 0, false);
        // Five hidden stars at x = −200 to 200, each given an alpha and a scale tween below.
        finish.stars = Enumerable.Range(1, 5).Select(i => Make<UISprite>("Star" + i, finish.transform, 100 * i - 300, 100, false).gameObject).ToList();
        foreach (var star in finish.stars)
        {
            star.AddComponent<TweenAlpha>();
            star.AddComponent<TweenScale>();
        }
        BuildConfirm();

        Make<ControllerManager>("ControllerManager").joyStick = Make("JoyStick", uiRoot.transform, -4, -3);
        Make<SmoothFollow>("Camera");
        Make<BeginPoint>("BeginPoint", null, -5, 0);
        // The player starts at the BeginPoint's spot, the same place a revived player is spawned.
        Character(Make(Player, null, -5, 0)).AddComponent<Songoku>();
        var pool = Make<SpawnPool>("Pool");
        pool.poolName = PoolUtils.POOL_KEY;
        // The pool gets a copy of the list, so RegisterAssets must already have run; a null list
        // would make this constructor throw.
        pool.prefabs = new List<Transform>(poolPrefabs);
    }

    private static void BuildMoreGames(AdServer server)
    {
        // The HTTP client is pointed at the example server. The game id matches the `game0` that
        // the server's game info returns.
        Make<HTTPClientMain>("HTTPClient").serverUrl = server.Url;
        var manager = Make<TorronorAdManager>("AdManager");
        manager.userId = "user1";
        manager.gameId = "game0";
        manager.gameVersion = 1;
        manager.moregamebackScene = Menu;
        manager.autoLoadAd = true;
        var moreGames = Make<MoreGameManager>("MoreGames");
        // Loads the MoreGameItem prefab that RegisterAssets registered. The same item is used for
        // both item fields.
        moreGames.item = ((GameObject)Resources.Load("MoreGameItem")).GetComponent<MoreGameItem>();
        moreGames.itemP = moreGames.item;
        moreGames.grid = Make<UIGrid>("GameGrid", moreGames.transform);
        var small = Make<ItemAd>("AdSmall", null, 0, -300);
        small.gameObject.AddComponent<UITexture>();
        small.idAd = 1;
        var big = Make<ItemAd>("AdBig", null, 0, 300);
        big.gameObject.AddComponent<UITexture>();
        big.idAd = 2;
        big.displayType = DisplayTypeAd.Big;
        var exit = Make<TorronorPopupExit>("PopupExit", null, 2000, 2000);
        // The exit popup's ad starts hidden, and the popup itself sits far off at (2000, 2000).
        exit.itemAd = Make<ItemAd>("ExitAd", exit.transform, 0, 0, false);
        exit.itemAd.gameObject.AddComponent<UITexture>();
        exit.itemAd.idAd = 3;
        exit.itemAd.displayType = DisplayTypeAd.Big;
        var update = Make<TorronorPopupUpdate>("PopupUpdate", null, 1500, 1500);
        update.txtMessage = Label("UpdateMessage", update.transform);
    }
}
