/*
 * Drives a level once it is loaded. For boss levels, Start repositions a scene object, spawns the
 * character prefab under it, shifts the follow camera and another object, and caches the boss
 * component for the current world (1 to 5). Start plays one track with false passed and later
 * switches to a second track after a fixed delay; the boss branch returns early with its own pair
 * of tracks. EndBoss dispatches EndGame to the cached boss of the same world, so the stored world
 * must not change between the two calls.
 */
using DG.Tweening;
using Torronor;
using UnityEngine;

public class LevelManager : SingletonGame<LevelManager>
{
    public int LimitBeam { get; set; }

    public int time;

    public BossTenshinhan BossTenshinhan { get; set; }
    public BossPicollo BossPicollo { get; set; }
    public BossVegeta BossVegeta { get; set; }
    public Boss4 Boss4 { get; set; }
    public Boss5 Boss5 { get; set; }

    public bool levelBoss = false;

	// Use this for initialization
	void Start () {
        
        // Only the boss for the current world is cached; a world outside 1 to 5 leaves every boss
        // property null.
        if (levelBoss)
        {
            GameObject.Find(EncryptManager.decode("ODokcw==")).transform.localPosition = new Vector3(0, 4);
            
            GameObject character = Utils.LoadPrefab(EncryptManager.decode("Kx8vQRkG"), true, false, GameObject.Find(EncryptManager.decode("ODokcw==")).transform);
            character.transform.localPosition = new Vector3(0.92f, -2.96f, 0);
            SingletonGame<SmoothFollow>.Instance.ChangeOffsetCameraY(-1.55f);
            GameObject.Find(EncryptManager.decode("Mw4DSwYhBB0MHA==")).transform.localPosition = new Vector3(-0.02f, -0.13f, 10);

            if (GameSharedPref.GetCurrentWorld() == 1)
                BossTenshinhan = FindObjectOfType<BossTenshinhan>();

            else if (GameSharedPref.GetCurrentWorld() == 2)
                BossPicollo = FindObjectOfType<BossPicollo>();
            else if (GameSharedPref.GetCurrentWorld() == 3)
                BossVegeta = FindObjectOfType<BossVegeta>();
            else if (GameSharedPref.GetCurrentWorld() == 4)
                Boss4 = FindObjectOfType<Boss4>();
            else if (GameSharedPref.GetCurrentWorld() == 5)
                Boss5 = FindObjectOfType<Boss5>();
            SoundManager.Instance.PlayMusic(EncryptManager.decode("IQAeXTU0"), false);
            // The 18.219-second interval here and the 20.847-second one below are fixed values,
            // not read from the clips.
            DOTween.Sequence().AppendInterval(18.2190f).AppendCallback(() =>
            {

                SoundManager.Instance.PlayMusic(EncryptManager.decode("IQAeXTU3"));
            });
            return;
        }
        else
            SoundManager.Instance.PlayMusic(EncryptManager.decode("MBsMSQ8qLA=="), false);

        DOTween.Sequence().AppendInterval(20.847f).AppendCallback(() =>
        {
            SoundManager.Instance.PlayMusic(EncryptManager.decode("MBsMSQ8qLw=="));
        });
        
	}
    public int MaxCoinLevel()
    {
        // Adds 0.3 per remaining second to the coins eaten and rounds, e.g. 40 coins and 57
        // seconds give 40 + 17.1 = 57.1, rounded to 57.
        int a = Mathf.RoundToInt(SingletonGame<ControllerManager>.Instance.totalCoinEat + time*0.3f);
        return a;
    }

    public int GetTimeRemaining()
    {
        return time;
    }

    public void UpdateLimitBeam()
    {
        // Decrements and clamps at zero, so further calls at zero leave LimitBeam at 0 rather than
        // negative.
        LimitBeam--;

        if (LimitBeam <= 0)
            LimitBeam = 0;
    }

    /// <summary>
    /// Acts only on boss levels and expects Start to have found the matching boss for this world in
    /// the scene.
    /// </summary>
    public void EndBoss()
    {
        if (levelBoss)
        {
            
            if (GameSharedPref.GetCurrentWorld() == 1)
                BossTenshinhan.EndGame();
            else if (GameSharedPref.GetCurrentWorld() == 2)
                BossPicollo.EndGame();
            else if (GameSharedPref.GetCurrentWorld() == 3)
                BossVegeta.EndGame();
            else if (GameSharedPref.GetCurrentWorld() == 4)
                Boss4.EndGame();
            else if (GameSharedPref.GetCurrentWorld() == 5)
                Boss5.EndGame();
        }
    }
}
