using UnityEngine;

/// <summary>
/// Shows the chosen hero's name and current stats beside the hero toggles.
/// </summary>
public class HeroDetail : MonoBehaviour
{
    public static HeroDetail instance;
    public UILabel nameTxt;
    public UILabel healthTxt;
    public UILabel speedTxt;
    public UILabel fireRateTxt;

    void Awake()
    {
        instance = this;
    }

    public void Init(PlayerData.TYPE type, BtHero bt)
    {
        PlayerLevelData data = GameData.GetInstance().listChar[type.ToString()].listLevel[PlayerData.GetUpgradeTime(type)];
        nameTxt.text = Constant.GetHeroName(type);
        healthTxt.text = data.health.ToString();
        speedTxt.text = data.moveSpeed.ToString();
        fireRateTxt.text = data.fireRate.ToString();
    }
}
