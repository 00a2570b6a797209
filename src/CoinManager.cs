using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's coins and crystals (gems), saved as "Coin" and "Crystal".
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Coins gained also raise the lifetime total the COIN achievement reads.
    /// </summary>
    public int TotalCoin
    {
        get
        {
            return Constant.GetTotalCoin();
        }
        set
        {
            int gain = value - Constant.GetTotalCoin();
            if (gain > 0)
            {
                Constant.SetTotalCoinAll(Constant.GetTotalCoinAll() + gain);
            }
            ObscuredPrefs.SetInt("Coin", value);
        }
    }

    public int TotalCrystal
    {
        get
        {
            return Constant.GetTotalCrystal();
        }
        set
        {
            ObscuredPrefs.SetInt("Crystal", value);
        }
    }

    // Static so purchases can grant gems in any scene, with or without an instance.
    public static void AddGem(int value)
    {
        ObscuredPrefs.SetInt("Crystal", Constant.GetTotalCrystal() + value);
    }
}
