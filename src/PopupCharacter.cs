/*
 * Shows one hero's upgrade or unlock popup. Init or InitLock loads the hero's level table into
 * data, activates only that hero's model and calls UpgradeStats. UpgradeStats fills the three stat
 * bars, the ability text and the upgrade buttons from the shared fields data, currentUpgrade and
 * cost. OnUpgrade and OnUnlock spend currency through CoinManager, save progress, then refresh
 * this popup and the linked ItemHero. InitLock runs UpgradeStats first and then replaces its
 * upgrade buttons with the unlock button, so that order matters.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
public class PopupCharacter : MonoBehaviour
{
    public Text nameTxt;
    public Text[] statTxt;
    public GameObject[] grid;
    public Text ability;
    public Text nextUpgrade;
    /// <summary>
    /// Indexed by the Constant.COST_TYPE value in InitLock, while UpgradeStats always shows entry
    /// 0.
    /// </summary>
    public Sprite[] currency;
    public Image currencyIcon;
    public Image currencyIconUnlock;
    public Text price;
    public Text priceUnlock;
    public GameObject btUpgrade;
    public GameObject btUpgradeMax;
    public GameObject btUpgradeDis;
    public GameObject nextLevel;
    public GameObject btUnlock;
    public GameObject btLockDis;
    /// <summary>
    /// Indexed 0 for health, 1 for speed and 2 for fire rate, matching grid; each arrow shows only
    /// when its bar has at least one upgrade block.
    /// </summary>
    public GameObject[] upgradeArrow;
    /// <summary>
    /// Indexed by the PlayerData.TYPE value, so the array order must follow that enum.
    /// </summary>
    public GameObject[] characters;
    /// <summary>
    /// One more than the saved upgrade count: listLevel[currentUpgrade - 1] holds the current level
    /// and listLevel[currentUpgrade] the next one.
    /// </summary>
    private int currentUpgrade;
    /// <summary>
    /// Price of the next upgrade, set by UpgradeStats and charged by OnUpgrade.
    /// </summary>
    private int cost;

    private PlayerData.TYPE playerType;

    private PlayerDataConstant data;

    public ItemHero heroItem;

    public SkeletonAnimation eff;
    // Use this for initialization
    public void Init(PlayerData.TYPE pType, ItemHero item)
    {
        data = GameData.GetInstance().listChar[pType.ToString()];
        heroItem = item;
        // Example: a saved upgrade count of 0 gives 1, so stats come from listLevel[0] and the
        // price from listLevel[1].
        currentUpgrade = PlayerData.GetUpgradeTime(pType) + 1;

        for (int i = 0; i < characters.Length; i++)
        {
            // Exactly one model stays active, the one whose index equals the hero type.
            characters[i].SetActive(i == (int)pType);
        }
        playerType = pType;
        nameTxt.text = Constant.GetHeroName(playerType);
        UpgradeStats();
    }
    
    public void UpgradeStats()
    {
        // The price is read from the next level's entry, so listLevel needs an entry at index
        // currentUpgrade.
        cost = data.listLevel[currentUpgrade].upgradeCost;

		// During the shop tutorial's upgrade step the PAUL upgrade costs nothing.
		if (TalkDialogShop.tutUpgrade && playerType == PlayerData.TYPE.PAUL && TalkDialogShop.Instance.isPlaying) {
			cost = 0;
		}

		// The bars show current stats plus the gain the next level would add.
		CheckHealth(grid [0].transform);
		CheckSpeed (grid [1].transform);
		CheckFireRate (grid [2].transform);

		// The ability text describes the current level, listLevel[currentUpgrade - 1], not the
		// next one.
		if (data.listLevel [currentUpgrade - 1].abilityType == string.Empty) {
			ability.text = CustomLocalization.Get ("ability") + ": None";
			nextUpgrade.text = CustomLocalization.Get ("no_ability");
		} else {
			string upSkill = data.listLevel [currentUpgrade - 1].abilityType;
			ability.text = CustomLocalization.Get ("ability") + ": " + upSkill;

			// The level prefix is set first and most cases append a localized template with
			// [VALUE] replaced. Rates shown as percentages are multiplied by 100, so a rate of 0.5
			// shows as 50, while the others print the raw rate. DOUBLE DAMAGE overwrites the
			// prefix with the Critical label, and unknown types append N/A.
			nextUpgrade.text = upSkill + " lv." + data.listLevel [currentUpgrade - 1].level + ": ";
			switch (upSkill) {
			case "BOOST POINT":				
				nextUpgrade.text += CustomLocalization.Get ("boost_point").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100).ToString());
				break;
			case "BOOST COIN":				
				nextUpgrade.text += CustomLocalization.Get ("boost_coin").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100f).ToString ());
				break;
			case "EXTRA HP":
				nextUpgrade.text += CustomLocalization.Get ("extra_hp").Replace ("[VALUE]", data.listLevel [currentUpgrade - 1].abilityRate.ToString ());
				break;
			case "DOUBLE DAMAGE":
				nextUpgrade.text = "Critical lv." + data.listLevel [currentUpgrade - 1].level + ": ";
				nextUpgrade.text += CustomLocalization.Get ("double_damage").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100f).ToString ());
				break;
			case "MAGNET":
				nextUpgrade.text += CustomLocalization.Get ("magnet");
				break;
			case "DOUBLE COIN":				
				nextUpgrade.text += CustomLocalization.Get ("double_coin").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100f).ToString ());
				break;
			case "SPEED UP":
				nextUpgrade.text += CustomLocalization.Get ("speed_up").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100f).ToString ());
				break;
			case "EVADE ATTACK":
				nextUpgrade.text += CustomLocalization.Get ("evade_attack").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100f).ToString ());
				break;
			case "LAST STAND":
				nextUpgrade.text += "Fire rate increase " + data.listLevel [currentUpgrade - 1].abilityRate * 100 + "% when low HP.";
				break;
			case "FLASH":				
				nextUpgrade.text += CustomLocalization.Get ("flash").Replace ("[VALUE]", data.listLevel [currentUpgrade - 1].abilityRate.ToString ());
				break;
			case "COMBO UP":
				nextUpgrade.text += CustomLocalization.Get ("combo_up").Replace ("[VALUE]", data.listLevel [currentUpgrade - 1].abilityRate.ToString ());
				break;
			case "QUICK CHARGE":
				nextUpgrade.text += CustomLocalization.Get ("quick_charge").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate*100).ToString ());
				break;
			case "ARMOR":
				nextUpgrade.text += CustomLocalization.Get ("armor").Replace ("[VALUE]", data.listLevel [currentUpgrade - 1].abilityRate.ToString ());
				break;
			case "TIME CONTROL":
				nextUpgrade.text += CustomLocalization.Get ("time_control").Replace ("[VALUE]", data.listLevel [currentUpgrade - 1].abilityRate.ToString ());
				break;
			case "CRITICAL":
				nextUpgrade.text += CustomLocalization.Get ("kill").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100).ToString ());
				break;
			case "RICH":
				nextUpgrade.text += CustomLocalization.Get ("rich").Replace ("[VALUE]", (data.listLevel [currentUpgrade - 1].abilityRate * 100).ToString ());
				break;
			case "DASH ATTACK":
				nextUpgrade.text += CustomLocalization.Get ("dash_attack").Replace ("[VALUE]", data.listLevel [currentUpgrade - 1].abilityRate.ToString ());
				break;
			default:
				nextUpgrade.text += "N/A.";
				break;
			}
		}			
		currencyIcon.sprite = currency [0];
		// Hidden here for both paths; InitLock turns it back on after this call returns.
		btUnlock.SetActive (false);

        // At or above maxUpgrade only the max badge shows. Otherwise the price is shown, and when
        // coins are short the disabled button is shown together with the upgrade button.
        if (currentUpgrade >= data.maxUpgrade)
        {
            btUpgradeMax.SetActive(true);
            btUpgradeDis.SetActive(false);
            btUpgrade.SetActive(false);
        }
        else
        {
            // The N0 format adds group separators, e.g. 12500 shows as 12,500 under an English
            // culture.
            price.text = cost.ToString("N0");
            if (CoinManager.instance.TotalCoin < cost)
            {
                btUpgradeMax.SetActive(false);
                btUpgradeDis.SetActive(true);
                btUpgrade.SetActive(true);
            }
            else
            {
                btUpgradeMax.SetActive(false);
                btUpgradeDis.SetActive(false);
                btUpgrade.SetActive(true);
            }
        }
    }

    public void InitLock(PlayerData.TYPE pType, ItemHero item)
    {
        data = GameData.GetInstance().listChar[pType.ToString()];
        heroItem = item;
        currentUpgrade = PlayerData.GetUpgradeTime(pType) + 1;

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].SetActive(i == (int)pType);
        }
        playerType = pType;
        nameTxt.text = Constant.GetHeroName(playerType);

        UpgradeStats();

        // The unlock icon follows the hero's cost type, unlike the upgrade icon set in
        // UpgradeStats.
        currencyIconUnlock.sprite = currency[(int)GameData.GetInstance().listChar[pType.ToString()].costType];

        // Hides the upgrade buttons that UpgradeStats just set, since a locked hero can only be
        // unlocked.
        btUpgradeMax.SetActive(false);
        btUpgradeDis.SetActive(false);
        btUpgrade.SetActive(false);

        btUnlock.SetActive(true);
        priceUnlock.text = data.unlockCost.ToString("N0");

        // The disabled unlock overlay shows when the matching balance is below unlockCost; a cost
        // type other than COIN or GEM leaves it as it was.
        if (data.costType == Constant.COST_TYPE.COIN)
        {
            if (CoinManager.instance.TotalCoin >= data.unlockCost)
            {
                btLockDis.SetActive(false);
            }
            else
            {
                btLockDis.SetActive(true);
            }
        }
        else
        if (data.costType == Constant.COST_TYPE.GEM)
        {
            if (CoinManager.instance.TotalCrystal >= data.unlockCost)
            {
                btLockDis.SetActive(false);
            }
            else
            {
                btLockDis.SetActive(true);
            }
        }
    }

    private void CheckHealth(Transform grid)
    {
        // Reset first, then turned on by any block that the next level would add.
        upgradeArrow[0].SetActive(false);
        for (int i = 0; i < grid.childCount; i++)
        {
            // Only the first six children are ever shown, whatever the level data holds.
            if (i > 5)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                // Each block is current up to today's health, upgrade up to the next level's
                // health, and off beyond that.
                if (i < data.listLevel[currentUpgrade - 1].health)
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else
                if (i < data.listLevel[currentUpgrade].health)
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveUpgrade();
                    upgradeArrow[0].SetActive(true);
                }
                else
                {
                    grid.GetChild(i).GetComponent<BlockStat>().Deactive();
                }
            }
        }
    }

    private void CheckSpeed(Transform grid)
    {
        upgradeArrow[1].SetActive(false);
        // Blocks are (moveSpeed - 2) / 0.4, rounded; e.g. a final-level speed of 4.0 gives a bar
        // of 5, and a current 2.8 fills 2 of them.
        int maxSpeed = Mathf.RoundToInt((data.listLevel[data.maxUpgrade-1].moveSpeed - 2) / 0.4f);
        for (int i = 0; i < grid.childCount; i++)
        {
            if (i >= maxSpeed)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < Mathf.RoundToInt((data.listLevel[currentUpgrade - 1].moveSpeed - 2) / 0.4f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else
                if (i < Mathf.RoundToInt((data.listLevel[currentUpgrade].moveSpeed - 2) / 0.4f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveUpgrade();
                    upgradeArrow[1].SetActive(true);
                }
                else
                {
                    grid.GetChild(i).GetComponent<BlockStat>().Deactive();
                }
            }
        }
    }

    private void CheckFireRate(Transform grid)
    {
        upgradeArrow[2].SetActive(false);
        // Blocks grow as fireRate falls: (0.25 - fireRate) / 0.01, rounded, so 0.20 fills 5 and a
        // final-level 0.15 gives a bar of 10.
        int maxFire = Mathf.RoundToInt((0.25f - data.listLevel[data.maxUpgrade - 1].fireRate) / 0.01f);
        for (int i = 0; i < grid.childCount; i++)
        {
            if (i >= maxFire)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < Mathf.RoundToInt((0.25f - data.listLevel[currentUpgrade - 1].fireRate) / 0.01f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else
                if (i < Mathf.RoundToInt((0.25f - data.listLevel[currentUpgrade].fireRate) / 0.01f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveUpgrade();
                    upgradeArrow[2].SetActive(true);
                }
                else
                {
                    grid.GetChild(i).GetComponent<BlockStat>().Deactive();
                }
            }
        }
    }

    public void OnBack()
    {
        // Closing is blocked while the tutorial dialog is playing.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying) return;
        gameObject.SetActive(false);
        Constant.LogAnalytics("Upgrade Character", "Dismiss popup", playerType.ToString());
    }

    public void OnUpgrade()
    {
        // While the tutorial plays only PAUL can be upgraded, and doing so moves the dialog to
        // step 25.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying) {
			if (playerType != PlayerData.TYPE.PAUL) return;
            TalkDialogShop.Instance.Step = 25;
        }
        // When coins are short nothing happens and no message is shown.
        if (CoinManager.instance.TotalCoin >= cost)
        {
            CoinManager.instance.TotalCoin -= cost;
            SoundManager.PlaySound("Launch");
            // Saves the value before the increment, which is the new upgrade count; a later Init
            // adds 1 to it and reaches the same index as the next line.
            ObscuredPrefs.SetInt("UpgradeTime" + playerType, currentUpgrade);
            currentUpgrade = currentUpgrade + 1;
            // The hero item is refreshed before the popup redraws itself for the new level.
            heroItem.CheckUpdate();
            UpgradeStats();
            
            eff.gameObject.SetActive(true);
            // Resetting the pose makes the one-shot effect replay from its start on track 0 each
            // upgrade.
            eff.Skeleton.SetToSetupPose();
            eff.state.SetAnimation(0, "animation", false);

            // Both events log the level after the increment.
            Constant.LogAnalytics("Shop Screen Action", "Hero tab", "Upgrade hero" + playerType.ToString() + "level " + currentUpgrade.ToString());
            Constant.LogAnalytics("Upgrade Character", "Upgrade succes", playerType.ToString() + "_" + currentUpgrade.ToString());

			Constant.LogFirebaseEvent("Upgrade character");

			// This counter lives in plain PlayerPrefs, separate from the ObscuredPrefs progress.
			int upCount = PlayerPrefs.GetInt("hero_count", 0);
			upCount++;
			PlayerPrefs.SetInt ("hero_count", upCount);
			Constant.LogUserProperty ("upgrade_hero", upCount.ToString ());
        }
    }

    public void OnUnlock()
    {

        // Uses the same balance checks as InitLock; a cost type other than COIN or GEM does
        // nothing.
        if (data.costType == Constant.COST_TYPE.COIN)
        {
            if (CoinManager.instance.TotalCoin >= data.unlockCost)
            {
                CoinManager.instance.TotalCoin -= data.unlockCost;
                Unlock();               
            }
        }
        else
        if (data.costType == Constant.COST_TYPE.GEM)
        {
            if (CoinManager.instance.TotalCrystal >= data.unlockCost)
            {
                CoinManager.instance.TotalCrystal -= data.unlockCost;
                Unlock();
                // Only gem unlocks log this extra event.
                Constant.LogAnalytics("Gem", "Unlock hero", playerType.ToString());
            }
        }

     }

    void Unlock()
    {
        SoundManager.PlaySound("Unlock");
        // The unlock is saved before the popup hides, and the hero item is refreshed, finished and
        // then selected.
        PlayerData.UnLock(playerType);
        gameObject.SetActive(false);
        heroItem.CheckUpdate();
        heroItem.OnOpenDone();

        heroItem.Select();

        Constant.LogAnalytics("Upgrade Character", "Unlock hero", playerType.ToString());

		Constant.LogFirebaseEvent("Unlock character");
    }
}
