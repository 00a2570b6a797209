using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The guns' saved state, and an instance for the gun in hand with its charge.
/// </summary>
public class GunData
{
    // MAX is last and means no gun. Its own XML type name: PlayerProfile serializes both TYPE enums.
    [System.Xml.Serialization.XmlType("GunType")]
    public enum TYPE
    {
        ROCKET,
        FIRE,
        PLASMA,
        THUNDER,
        BUG,
        MAX
    }

    public TYPE type;

    // Kills needed for a full charge.
    public int chargeTime;

    // Seconds the special lasts.
    public float duration;

    public int ultimateLevel;

    private float progress;

    // Held between 0 and 1, so a full charge reads exactly 1.
    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            progress = Mathf.Clamp01(value);
        }
    }

    public GunData(TYPE type)
    {
        this.type = type;
        JSONNode node = GameData.GetInstance().listGun[type.ToString()];
        chargeTime = node["chargeTime"].AsInt;
        duration = node["duration"].AsFloat;
        ultimateLevel = GetUpgradeTime(type);
    }

    // MAX and anything past it is never unlocked.
    public static bool IsLock(TYPE type)
    {
        if (type >= TYPE.MAX)
        {
            return true;
        }
        return !ObscuredPrefs.GetBool("GunUnlock" + type, false);
    }

    public static void Unlock(TYPE type)
    {
        ObscuredPrefs.SetBool("GunUnlock" + type, true);
    }

    public static int GetUpgradeTime(TYPE type)
    {
        return ObscuredPrefs.GetInt("UpgradeTime" + type, 0);
    }

    public static int GetIndex()
    {
        return ObscuredPrefs.GetInt("GunIndex", 0);
    }

    public static void SetIndex(int index)
    {
        ObscuredPrefs.SetInt("GunIndex", index);
    }
}
