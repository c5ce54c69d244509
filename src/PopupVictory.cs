using Torronor;
using UnityEngine;

/// <summary>
/// Victory popup: shows the level's result and saves the progress the map reads.
/// </summary>
public class PopupVictory : SingletonGame<PopupVictory>
{
    public UILabel txtCoin;

    public void Show()
    {
        int world = GameSharedPref.GetCurrentWorld();
        int level = GameSharedPref.GetCurrentLevel();
        int coin = LevelManager.Instance.MaxCoinLevel();
        txtCoin.text = coin.ToString();
        if (coin > GameSharedPref.GetMaxCoinLevel(world, level))
            GameSharedPref.SetMaxCoinLevel(world, level, coin);

        // The boss level is the world's last, so it opens the next world instead of a level;
        // MapManager centres on the highest open level and needs it to exist. Replays open nothing.
        if (LevelManager.Instance.levelBoss)
        {
            if (world == GameSharedPref.GetMaxWorld())
                GameSharedPref.SetMaxWorld(world + 1);
        }
        else if (level == GameSharedPref.GetLevelInWorld(world))
        {
            GameSharedPref.SetLevelInWorld(world, level + 1);
        }
    }

    public void OnClickMap()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
        AdmobManager.Instance.ShowInterstitial();
        Application.LoadLevel(EncryptManager.decode("Lg4dfQkQAxU="));
    }
}
