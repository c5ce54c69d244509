/*
 * Keeps saved progress and inventory in PlayerPrefs integer keys. Counts default to 0, while world
 * and level values default to 1. Yes/no flags are stored as 1 and read as true only when equal to
 * 1.
 */
using UnityEngine;

/// <summary>
/// Saved progress and inventory. SetLife, SetKame, SetPower and SetCoin add the amount given to
/// the stored value, so a negative amount takes it off.
/// </summary>
public static class GameSharedPref
{
    public static bool IsFirst()
    {
        return PlayerPrefs.GetInt("first", 0) == 1;
    }

    public static void SetFirst()
    {
        PlayerPrefs.SetInt("first", 1);
    }

    public static int GetLife()
    {
        return PlayerPrefs.GetInt("life", 0);
    }

    public static void SetLife(int life)
    {
        // Adds rather than replaces, with no lower limit. With life 3, SetLife(-1) stores 2, and
        // SetLife(-5) would store −2.
        PlayerPrefs.SetInt("life", GetLife() + life);
    }

    public static int GetKame()
    {
        return PlayerPrefs.GetInt("kame", 0);
    }

    public static void SetKame(int kame)
    {
        PlayerPrefs.SetInt("kame", GetKame() + kame);
    }

    public static int GetPower()
    {
        return PlayerPrefs.GetInt("power", 0);
    }

    public static void SetPower(int power)
    {
        PlayerPrefs.SetInt("power", GetPower() + power);
    }

    public static int GetCoin()
    {
        return PlayerPrefs.GetInt("coin", 0);
    }

    public static void SetCoin(int coin)
    {
        PlayerPrefs.SetInt("coin", GetCoin() + coin);
    }

    // Tier 6 is where the shop's price tables end.
    public static bool IsMaxLife
    {
        // The caps read the stored value: life and kame top out at 6, power at 120.
        get { return GetLife() >= 6; }
    }

    public static bool IsMaxKame
    {
        get { return GetKame() >= 6; }
    }

    public static bool IsMaxPower
    {
        get { return GetPower() >= 120; }
    }

    public static int GetMaxWorld()
    {
        return PlayerPrefs.GetInt("maxWorld", 1);
    }

    public static void SetMaxWorld(int world)
    {
        // Unlike the four adders, this overwrites the stored value.
        PlayerPrefs.SetInt("maxWorld", world);
    }

    public static int GetCurrentWorld()
    {
        return PlayerPrefs.GetInt("currentWorld", 1);
    }

    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("currentLevel", 1);
    }

    public static void SetCurrentLevel(int world, int level)
    {
        // Both values are written together; Program calls this with the world and level from the
        // command line.
        PlayerPrefs.SetInt("currentWorld", world);
        PlayerPrefs.SetInt("currentLevel", level);
    }

    /// <summary>
    /// Number of open levels in the world, counted from 1.
    /// </summary>
    public static int GetLevelInWorld(int world)
    {
        // One key per world, for example `levelInWorld3`.
        return PlayerPrefs.GetInt("levelInWorld" + world, 1);
    }

    public static void SetLevelInWorld(int world, int level)
    {
        PlayerPrefs.SetInt("levelInWorld" + world, level);
    }

    public static int GetMaxCoinLevel(int world, int level)
    {
        // One key per world and level, for example `maxCoin2-4` for world 2, level 4.
        return PlayerPrefs.GetInt("maxCoin" + world + "-" + level, 0);
    }

    public static void SetMaxCoinLevel(int world, int level, int coin)
    {
        PlayerPrefs.SetInt("maxCoin" + world + "-" + level, coin);
    }

    // Same key that UIMainManager.ShowPopupFinishBoss deletes.
    public static void SetRecieveKillBoss(int star)
    {
        // One flag per star count, stored under the decoded prefix followed by the number.
        PlayerPrefs.SetInt(EncryptManager.decode("EQoyRQMZAS8LARRd") + star, 1);
    }

    public static bool IsRecieveKillBoss(int star)
    {
        return PlayerPrefs.GetInt(EncryptManager.decode("EQoyRQMZAS8LARRd") + star, 0) == 1;
    }

    public static void RemoveAds()
    {
        PlayerPrefs.SetInt("removeAds", 1);
    }

    public static bool IsRemoveAds()
    {
        return PlayerPrefs.GetInt("removeAds", 0) == 1;
    }
}
