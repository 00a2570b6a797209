using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's stamina, saved as "STAMINA" (8 on a fresh install).
/// </summary>
public class StaminaBoard : MonoBehaviour
{
    public static StaminaBoard instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Takes n stamina and says true; with less than n it says false and nothing changes.
    /// </summary>
    public bool SubTractStanima(int n)
    {
        int stamina = ObscuredPrefs.GetInt("STAMINA", 8);
        if (stamina < n)
            return false;
        ObscuredPrefs.SetInt("STAMINA", stamina - n);
        return true;
    }

    public void AddStamina(int n)
    {
        ObscuredPrefs.SetInt("STAMINA", ObscuredPrefs.GetInt("STAMINA", 8) + n);
    }
}
