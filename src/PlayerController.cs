using UnityEngine;

/// <summary>
/// The hero on the stage: its level data, gun, special time, hearts and pick-up state.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;

    public PlayerLevelData Data;

    public GunData GunData;

    public float TimeSpecial;

    public bool IsSpecial;

    public bool IsShield;

    public bool BulletEffect;

    public bool EnergyEffect;

    public int heart;

    private void Awake()
    {
        instance = this;
        // The daily challenge plays its hero at the top level, otherwise the saved hero at its
        // upgrade level.
        if (GameManager.IsDailyQuest)
        {
            PlayerData.TYPE type = (PlayerData.TYPE)DailyChallengeBoard.GetDailyHero();
            PlayerDataConstant con = GameData.GetInstance().listChar[type.ToString()];
            Data = con.listLevel[con.maxUpgrade - 1];
        }
        else
        {
            PlayerData.TYPE type = (PlayerData.TYPE)PlayerData.GetIndex();
            Data = GameData.GetInstance().listChar[type.ToString()].listLevel[PlayerData.GetUpgradeTime(type)];
        }
        heart = Data.health;
    }

    private void Update()
    {
        // The special runs down on game time and ends at zero, which BtSpecial waits for.
        if (IsSpecial)
        {
            TimeSpecial -= Time.deltaTime;
            if (TimeSpecial <= 0f)
            {
                TimeSpecial = 0f;
                IsSpecial = false;
            }
        }
    }

    /// <summary>
    /// MAX means no gun.
    /// </summary>
    public void InitGunData(GunData.TYPE type)
    {
        GunData = type == GunData.TYPE.MAX ? null : new GunData(type);
    }

    public void AddHeart()
    {
        heart++;
    }

    /// <summary>
    /// A shield takes the hit, else a heart is lost; the last heart ends the stage.
    /// </summary>
    public void GetDamage()
    {
        if (heart <= 0)
        {
            return;
        }
        if (IsShield)
        {
            IsShield = false;
            return;
        }
        heart--;
        if (heart <= 0)
        {
            GameManager.instance.IsStart = false;
            if (CameraFollower.instance != null)
            {
                CameraFollower.instance.OnGameOver();
            }
        }
    }
}
