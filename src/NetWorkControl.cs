using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Asks the game server for the time at start. On a new calendar day it counts a login day and
/// picks that day's challenge, then raises On_GetTime.
/// </summary>
public class NetWorkControl : MonoBehaviour
{
    public static NetWorkControl instance;
    public static event Action<DateTime> On_GetTime;
    public bool internetConnection;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(RequestTime());
    }

    IEnumerator RequestTime()
    {
        WWWForm form = new WWWForm();
        WWW www = new WWW("https://game-server.example/index.php?index=get_time", form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            internetConnection = false;
            yield break;
        }
        internetConnection = true;
        DateTime now = UnixTimeStampToDateTime(double.Parse(www.text));
        string today = now.ToString("yyyy-MM-dd");
        if (ObscuredPrefs.GetString("LastLoginDay", string.Empty) != today)
        {
            ObscuredPrefs.SetString("LastLoginDay", today);
            ObscuredPrefs.SetInt("loginDays", Constant.GetLoginDays() + 1);
            // The challenge is a stage 1..7 of an opened world, packed as map * 8 + level.
            int map = UnityEngine.Random.Range(0, MapItem.maxIndex + 1);
            ObscuredPrefs.SetInt("DailyMap", map * 8 + UnityEngine.Random.Range(1, 8));
            ObscuredPrefs.SetInt("DailyHero", UnityEngine.Random.Range(0, Enum.GetValues(typeof(PlayerData.TYPE)).Length));
            ObscuredPrefs.SetInt("DailyGun", UnityEngine.Random.Range(0, (int)GunData.TYPE.MAX));
        }
        if (On_GetTime != null)
            On_GetTime(now);
    }

    /// <summary>
    /// Unix seconds to local time.
    /// </summary>
    public static DateTime UnixTimeStampToDateTime(double seconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
    }
}
