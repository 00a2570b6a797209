/// <summary>
/// One level of a hero. fireRate is the delay between shots; abilityType is a name the upgrade
/// popup knows, or empty for none.
/// </summary>
public class PlayerLevelData
{
    public int level;

    public int health;

    public float moveSpeed;

    public float fireRate;

    // Coins to reach this level.
    public int upgradeCost;

    public string abilityType;

    public float abilityRate;
}
