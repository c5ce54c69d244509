/*
 * Checks the shared helpers directly: pooled spawning and despawning, the two singleton bases, and
 * the character and icon components. Pool tests start the game scene of world 1, level 1 before
 * spawning, and delayed despawns are checked by running engine time on each side of the delay.
 * Singleton tests compare instances across a scene load and with several candidates in the scene.
 */
using Torronor;
using UnityEngine;
using Xunit;

public class SharedTests : GameTest
{
    /// <summary>
    /// Resource name used both to load the prefab and to spawn by name.
    /// </summary>
    private static readonly string Beam = EncryptManager.decode("OC0ITwco");

    [Fact]
    public void Job41_PoolUtilsSpawnsByPrefabOrNameAndDespawnsNowOrLater()
    {
        Play(1, 1);
        // Spawning by prefab and by name gives two distinct active instances; Despawn without a
        // delay deactivates at once, while a 1 s delay keeps the object active at 0.5 s and
        // inactive by 1.1 s.
        var byPrefab = PoolUtils.Spawn(((GameObject)Resources.Load(Beam)).transform, new Vector3(1, 2), Quaternion.identity);
        var byName = PoolUtils.Spawn(Beam, new Vector3(3, 0), Quaternion.identity);
        Assert.NotSame(byPrefab, byName);
        Assert.Equal(new Vector3(1, 2), byPrefab.position);
        Assert.True(byName.gameObject.activeSelf);
        Assert.NotNull(PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgYQGS0rARRdVw=="), Vector3.zero, Quaternion.identity));

        PoolUtils.Despawn(byPrefab);
        Assert.False(byPrefab.gameObject.activeSelf);
        PoolUtils.Despawn(byName, 1);
        EngineHost.Run(0.5f);
        Assert.True(byName.gameObject.activeSelf);
        EngineHost.Run(0.6f);
        Assert.False(byName.gameObject.activeSelf);
    }

    [Fact]
    public void Job42_SingletonsFindTheSceneObjectOrCreateOneThatOnlySingletonKeepsAcrossLoads()
    {
        // With no scene object present, each base creates one named by a prefix plus the type
        // name. After loading the menu the SingletonGame instance is destroyed while the Singleton
        // one survives and is returned again; SingletonGame then returns the scene's own
        // MenuManager.
        var sound = Singleton<SoundManager>.Instance;
        var popup = SingletonGame<TorronorPopupUpdate>.Instance;
        Assert.Equal(EncryptManager.decode("SxwEQA0ZCAQGAE4=") + typeof(SoundManager), sound.name);
        Assert.Equal(EncryptManager.decode("SxwEQA0ZCAQGAE4=") + typeof(TorronorPopupUpdate), popup.name);

        Load(Scenes.Menu);
        Assert.True(popup == null);
        Assert.True(sound != null);
        Assert.Same(sound, Singleton<SoundManager>.Instance);
        Assert.Same(Find<MenuManager>("Menu"), SingletonGame<MenuManager>.Instance);
    }

    [Fact]
    public void Job43_CharacterBaseDrivesTheSkeletonAndLifeAndPowerIconTogglesItsChild()
    {
        // Flipping on X runs the callback and sets FlipFace; flipping on Y sets the skeleton's
        // flipY. SetAnimationName replaces track 0 while track 1 keeps run, and GetStateAnimation
        // then reports idle.
        var go = new GameObject("Hero");
        var skeleton = go.AddComponent<SkeletonAnimation>();
        var hero = go.AddComponent<CharacterBase>();
        bool called = false;
        hero.FlipFaceAsisX(true, () => called = true);
        hero.FlipFaceAsisY(true);
        Assert.True(called && hero.FlipFace && skeleton.skeleton.flipY);
        hero.SetAnimationState(1, "run", true);
        hero.AddAnimationState(1, "jump", false, 0);
        Assert.Equal("run", hero.GetStateAnimation());
        hero.SetAnimationName("idle");
        Assert.Equal("idle", skeleton.state.GetCurrent(0).Animation.Name);
        Assert.Equal("run", skeleton.state.GetCurrent(1).Animation.Name);
        Assert.Equal("idle", hero.GetStateAnimation());
        hero.SetColor(Color.red);
        Assert.Equal(Color.red, skeleton.skeleton.color);

        var icon = new GameObject("Icon").AddComponent<LifeAndPowerIcon>();
        icon.child = new GameObject("IconChild");
        icon.child.transform.SetParent(icon.transform, false);
        icon.child.SetActive(false);
        icon.ActiveChild();
        Assert.True(icon.child.activeSelf);
        icon.DeactiveChild();
        Assert.False(icon.child.activeSelf);
    }

    [Fact]
    public void PoolUtilsSkipsDespawningInactiveObjects()
    {
        Play(1, 1);
        var loose = new GameObject("Loose");
        loose.SetActive(false);
        PoolUtils.Despawn(loose.transform);
        PoolUtils.Despawn(loose.transform, 0);
        EngineHost.Run(0.1f);
        Assert.DoesNotContain("not found", Output);

        var beam = PoolUtils.Spawn(Beam, Vector3.zero, Quaternion.identity);
        PoolUtils.Despawn(beam);
        PoolUtils.Despawn(beam, 1);
        Assert.Same(beam, PoolUtils.Spawn(Beam, Vector3.zero, Quaternion.identity));
        EngineHost.Run(1.5f);
        Assert.True(beam.gameObject.activeSelf);
    }

    [Fact]
    public void SingletonsKeepTheFirstOfSeveralAndSingletonAwakeDestroysTheSecond()
    {
        // SingletonGame returns the first of two scene objects and leaves both; Singleton also
        // keeps the first, and the second is destroyed by the next frame.
        var first = new GameObject("Popup1").AddComponent<TorronorPopupUpdate>();
        new GameObject("Popup2").AddComponent<TorronorPopupUpdate>();
        Assert.Same(first, SingletonGame<TorronorPopupUpdate>.Instance);
        Assert.Equal(2, Object.FindObjectsOfType<TorronorPopupUpdate>().Length);

        var sound = new GameObject("Sound1").AddComponent<SoundManager>();
        var copy = new GameObject("Sound2").AddComponent<SoundManager>();
        Assert.Same(sound, Singleton<SoundManager>.Instance);
        EngineHost.Run(0);
        Assert.True(copy == null);
        Assert.True(sound != null);
    }
}
