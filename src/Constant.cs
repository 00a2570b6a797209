using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Saved progress (currencies, stages, lifetime totals), names from the data table and analytics.
/// Worlds are 0-based and levels 1-based everywhere.
/// </summary>
public static class Constant
{
    // In the order of PopupCharacter's currency sprites.
    public enum COST_TYPE
    {
        COIN,
        GEM
    }

    // Coins for each of the five ability upgrades; ItemAbility reads it at the current upgrade time.
    public static int[] luckyPrice = new int[] { 2000, 5000, 10000, 20000, 40000 };

    public static int GetTotalCoin()
    {
        return ObscuredPrefs.GetInt("Coin", 0);
    }

    public static int GetTotalCrystal()
    {
        return ObscuredPrefs.GetInt("Crystal", 0);
    }

    /// <summary>
    /// Stage 1 of world 0 is open from the start; every other stage stays locked until UnLockLevel.
    /// </summary>
    public static bool IsLockLevel(int world, int level)
    {
        if (world == 0 && level == 1)
        {
            return false;
        }
        return !ObscuredPrefs.GetBool("Unlock" + world + "_" + level, false);
    }

    public static void UnLockLevel(int world, int level)
    {
        ObscuredPrefs.SetBool("Unlock" + world + "_" + level, true);
    }

    public static int GetHighScore(int world, int level)
    {
        return ObscuredPrefs.GetInt("HighScore" + world + "_" + level, 0);
    }

    public static void SetHighScore(int world, int level, int score)
    {
        ObscuredPrefs.SetInt("HighScore" + world + "_" + level, score);
    }

    public static int GetTimeClear(int world, int level)
    {
        return ObscuredPrefs.GetInt("TimeClear" + world + "_" + level, 0);
    }

    public static void SaveTimeClear(int time, int world, int level)
    {
        ObscuredPrefs.SetInt("TimeClear" + world + "_" + level, time);
    }

    public static int GetLevelStars(int world, int level)
    {
        return ObscuredPrefs.GetInt("Stars" + world + "_" + level, 0);
    }

    public static void SetLevelStars(int world, int level, int stars)
    {
        ObscuredPrefs.SetInt("Stars" + world + "_" + level, stars);
    }

    public static int GetHighestCombo(int world, int level)
    {
        return ObscuredPrefs.GetInt("Combo" + world + "_" + level, 0);
    }

    public static void SaveHighestCombo(int combo, int world, int level)
    {
        ObscuredPrefs.SetInt("Combo" + world + "_" + level, combo);
    }

    // Lifetime totals the achievements read.
    public static int GetTotalCoinAll()
    {
        return ObscuredPrefs.GetInt("TotalCoinAll", 0);
    }

    public static void SetTotalCoinAll(int value)
    {
        ObscuredPrefs.SetInt("TotalCoinAll", value);
    }

    public static int GetTotalKill()
    {
        return ObscuredPrefs.GetInt("TotalKill", 0);
    }

    public static void SetTotalKill(int value)
    {
        ObscuredPrefs.SetInt("TotalKill", value);
    }

    public static int GetTotalScore()
    {
        return ObscuredPrefs.GetInt("TotalScore", 0);
    }

    public static void SetTotalScore(int value)
    {
        ObscuredPrefs.SetInt("TotalScore", value);
    }

    public static int GetLoginDays()
    {
        return ObscuredPrefs.GetInt("loginDays", 0);
    }

    public static void LogAnalytics(string category, string action, string label, long value = 0)
    {
        GoogleAnalyticsV3.instance.LogEvent(category, action, label, value);
    }

    public static void LogFirebaseEvent(string name, params Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(name, parameters);
    }

    public static void LogUserProperty(string name, string value)
    {
        FirebaseAnalytics.SetUserProperty(name, value);
    }

    public static string GetHeroName(PlayerData.TYPE type)
    {
        return GameData.GetInstance().listChar[type.ToString()].name;
    }

    // Gun names may hold a line break for the two-line labels.
    public static string GetGunName(GunData.TYPE type)
    {
        return GameData.GetInstance().listGun[type.ToString()]["name"].Value;
    }

    public static string GetGunDes(GunData.TYPE type)
    {
        return GameData.GetInstance().listGun[type.ToString()]["des"].Value;
    }
}
