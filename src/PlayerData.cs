using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The heroes' saved state: lock, upgrade time and the selected hero.
/// </summary>
public class PlayerData
{
    // Its own XML type name: PlayerProfile serializes both TYPE enums.
    [System.Xml.Serialization.XmlType("HeroType")]
    public enum TYPE
    {
        DEFAULT,
        IRON,
        MONEY,
        STORM,
        CYBORG,
        KAMEN,
        BATMAN,
        PAUL,
        RAMBO
    }

    // The starting hero is always unlocked.
    public static bool IsLock(TYPE type)
    {
        if (type == TYPE.DEFAULT)
        {
            return false;
        }
        return !ObscuredPrefs.GetBool("HeroUnlock" + type, false);
    }

    public static void UnLock(TYPE type)
    {
        ObscuredPrefs.SetBool("HeroUnlock" + type, true);
    }

    public static int GetUpgradeTime(TYPE type)
    {
        return ObscuredPrefs.GetInt("UpgradeTime" + type, 0);
    }

    public static int GetIndex()
    {
        return ObscuredPrefs.GetInt("HeroIndex", 0);
    }

    public static void SetIndex(int index)
    {
        ObscuredPrefs.SetInt("HeroIndex", index);
    }
}
