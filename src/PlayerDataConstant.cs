using System.Collections.Generic;

/// <summary>
/// A hero's constants from the data table. listLevel has maxUpgrade + 1 entries: the upgrade
/// popup reads the next level's entry even at the top level.
/// </summary>
public class PlayerDataConstant
{
    public string name;

    public int maxUpgrade;

    public Constant.COST_TYPE costType;

    public int unlockCost;

    public List<PlayerLevelData> listLevel = new List<PlayerLevelData>();

    // The ability of level n (1-based), or "None".
    public string GetAbilityString(int level)
    {
        string type = listLevel[level - 1].abilityType;
        return type == string.Empty ? "None" : type;
    }
}
