/*
 * Shows the daily challenge panel. Init reads the stored daily stage, hero and gun indexes from
 * ObscuredPrefs, fills in the stage label, hero stats and gun description, and keeps the stage in
 * the static mapSelect and levelSelect. OnClickBt spends one stamina, hands those statics to
 * MapDetail and closes the loading screen into the map scene with GameManager.IsDailyQuest set, so
 * Init has to run before the button is used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class DailyChallengeBoard : MonoBehaviour
{
    public GameObject black;
    public GameObject content;
    public Text stageName;
    public Sprite[] heroes;
    public Sprite[] gunes;
    public Image heroImage;
    public Image gunImage;
    public Text heroName;
    public Text heroLevel;
    public Text heroSpeed;
    public Text heroSpecial;
    public Transform heroHealth;
    public Text gunName;
    public Text gunLevel;
    public Text gunDes;
    public InterfaceAnimManager anim;
    /// <summary>
    /// Set by Init and read by OnClickBt; being static, they hold the last stage shown.
    /// </summary>
    public static int mapSelect, levelSelect;
    public void Init()
    {
        transform.localPosition = Vector3.zero;
        content.GetComponent<TweenPosition>().ResetToBeginning();
        content.GetComponent<TweenPosition>().PlayForward();
        anim.forceAppear(true);
        
        // The stage is stored as one packed int, map * 8 + level: 19 gives mapSelect 2 and
        // levelSelect 3, shown as "3-3". levelSelect is used as 1-based when indexing listStage.
        int stage = ObscuredPrefs.GetInt("DailyMap", -1);
        mapSelect = stage / 8;
        levelSelect = stage % 8;
        stageName.text = (mapSelect + 1).ToString() + "-" + levelSelect;
        WaveMission mission = GameData.GetInstance().listWorld[mapSelect].listStage[levelSelect - 1].mainMission;
        
        int hIndex = GetDailyHero();
        heroImage.sprite = heroes[hIndex];
        heroImage.SetNativeSize();
        PlayerData.TYPE hType = (PlayerData.TYPE)hIndex;
        PlayerDataConstant hCon = GameData.GetInstance().listChar[hType.ToString()];
        heroName.text = Constant.GetHeroName(hType);
        heroLevel.text = CustomLocalization.Get("level") + ": <color=\"#FFAE00FF\">" + hCon.maxUpgrade + "</color>";
        // Turns on the first N children of heroHealth, where N is the health of the hero's top
        // upgrade level; listLevel is indexed from 0, hence maxUpgrade - 1.
        for (int i = 0; i < heroHealth.childCount; i++)
            heroHealth.GetChild(i).gameObject.SetActive(i < hCon.listLevel[hCon.maxUpgrade - 1].health);
        heroSpecial.text = CustomLocalization.Get("ability") + ": <color=\"#FFAE00FF\">" + hCon.GetAbilityString(hCon.maxUpgrade) + "</color>";
        

        int gIndex = ObscuredPrefs.GetInt("DailyGun", 0);
        gunImage.sprite = gunes[gIndex];
        // Fixes the height at 90 and keeps the sprite's aspect ratio: a 180x60 sprite becomes
        // 270x90.
        gunImage.rectTransform.sizeDelta = new Vector2(90f * gunes[gIndex].rect.width / gunes[gIndex].rect.height, 90f);
        GunData.TYPE gType = (GunData.TYPE)gIndex;
        gunName.text = Constant.GetGunName(gType).Replace('\n', ' ');
        gunDes.text = CustomLocalization.Get("ability") + ": <color=\"#FFAE00FF\">" + Constant.GetGunDes(gType) + "</color>";
    }
    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }
    public void OnClickBt()
    {
        // Nothing happens unless one stamina point can be subtracted.
        if(StaminaBoard.instance.SubTractStanima(1))
        {
			SoundManager.PlaySound ("Start");
			// Map 0 loads the scene "Map"; other maps append the index, so mapSelect 2 loads
			// "Map2".
			string mapClip = "Map";
            if (mapSelect > 0)
                mapClip = mapClip + mapSelect;
			MapDetail.selectedMap = mapSelect;
			MapDetail.selectedLevel = levelSelect;
            MapController.instance.loadingScr.Close(mapClip);
            GameManager.IsDailyQuest = true;
            Constant.LogAnalytics("GamePlay", "Daily challenge", string.Empty, 0);
            Constant.LogUserProperty("daily_challenge", "1");
            Constant.LogFirebaseEvent("daily_challenge");
        }
    }
    public static int GetDailyHero()
    {
        return ObscuredPrefs.GetInt("DailyHero", 0);
    }
    public static int GetDailyGun()
    {
        return ObscuredPrefs.GetInt("DailyGun", 0);
    }
}
