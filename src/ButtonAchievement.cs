/*
 * Drives one achievement row with three tiers per type. The tier reached and the row's state are
 * saved in ObscuredPrefs under keys built from the type name. Start restores both and then calls
 * Load, which sets the tier's reward, target and progress from game counters and moves the row to
 * WAIT_CLAIM once the target is met. OnClickClaim pays the reward, raises the tier and, below tier
 * 3, calls Load again for the next target. State changes go through the Mission_status setter,
 * since that is where the colours, claim button and status label are updated.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonAchievement : MonoBehaviour
{
    /// <summary>
    /// The ToString names form the suffix of the saved keys, so renaming a member loses the saved
    /// tier and state for that type.
    /// </summary>
    public enum ACHIEVEMENT_TYPE
    {
        SCORE, KILL, COIN, STAR, LEVEL, LOGIN, MAX
    }

    public enum STATUS
    {
        INPROGRESS, WAIT_CLAIM, COMPLETED
    }

    public UILabel missionName;
    public UILabel missionDes;
    public UILabel missionValue;
    public UILabel status;
    public UILabel progressTxt;
    public UISprite valueIcon;
    public UISprite progress;
    public GameObject btClaim;
    public GameObject bgProgress;
    public GameObject[] starLevels;
    int startValue;
    /// <summary>
    /// Crystal reward for the current tier, set by Load and paid by OnClickClaim.
    /// </summary>
    int money;
    /// <summary>
    /// Tier reached, counted in claims from 0 up to 3; Load reads it to pick the reward, the target
    /// and the lit stars.
    /// </summary>
    int level;
    /// <summary>
    /// Target of the current tier; progress is value divided by this.
    /// </summary>
    int reachValue;
    /// <summary>
    /// Current counter for this achievement type, read by Load or OnLoad.
    /// </summary>
    int value;
    ButtonAchievement[] missions;
    STATUS mission_status;

    /// <summary>
    /// Setting the state also restyles the row. INPROGRESS whitens the row and swaps the button
    /// sprite but leaves the label and button visibility as they were. WAIT_CLAIM and COMPLETED
    /// tint the row cyan and show either the claim button or the COMPLETED label.
    /// </summary>
    public STATUS Mission_status
    {
        get { return mission_status; }
        set
        {
            mission_status = value;
            switch (mission_status)
            {
                case STATUS.INPROGRESS:
                    GetComponent<UISprite>().color = Color.white;
                    btClaim.GetComponent<UIButton>().normalSprite = "khungclaimbutton1";
                    break;
                case STATUS.COMPLETED:
                    status.text = "COMPLETED";
                    status.gameObject.SetActive(true);
                    btClaim.SetActive(false);
                    GetComponent<UISprite>().color = new Color32(0, 200, 255, 255);
                    break;
                case STATUS.WAIT_CLAIM:
                    status.gameObject.SetActive(false);
                    btClaim.SetActive(true);
                    GetComponent<UISprite>().color = new Color32(0, 200, 255, 255);
                    btClaim.GetComponent<UIButton>().normalSprite = "khungclaimbutton";
                    break;
            }
        }
    }

    public ACHIEVEMENT_TYPE type;

   
    void Start()
    {
        // A missing key gives tier 0.
        level = ObscuredPrefs.GetInt("AchiLevel" + type.ToString(), 0);
        string st = ObscuredPrefs.GetString("AchiStatus" + type.ToString(), string.Empty);
        // Missing text counts as INPROGRESS, and any text other than the two names counts as
        // COMPLETED.
        if (st == STATUS.INPROGRESS.ToString() || st == string.Empty)
        {
            Mission_status = STATUS.INPROGRESS;
        }
        else if (st == STATUS.WAIT_CLAIM.ToString())
        {
            Mission_status = STATUS.WAIT_CLAIM;
        }
        else
        {
            Mission_status = STATUS.COMPLETED;
        }

        // Load runs after the state is restored because it only promotes an INPROGRESS row to
        // WAIT_CLAIM.
        Load();
    }

    public void OnClickClaim()
    {
        // Only a row waiting to be claimed pays out, so taps in the other states do nothing.
        if (Mission_status == STATUS.WAIT_CLAIM)
        {
            // money holds the amount Load set for the tier being claimed, and it is read before
            // level goes up.
            CoinManager.instance.TotalCrystal+=money;
            level++;
            ObscuredPrefs.SetInt("AchiLevel" + type.ToString(), level);

            // Three claims finish the achievement, with tiers 0, 1 and 2 each paying once, e.g. 5
            // + 10 + 20 crystals, or 50 + 100 + 200 for LOGIN.
            if (level >= 3)
            {
                Mission_status = STATUS.COMPLETED;
            }

            else
            {
                // Load recomputes the target for the new tier; if the counter already meets it,
                // the row goes straight back to WAIT_CLAIM.
                Mission_status = STATUS.INPROGRESS;
                Load();
            }
            // Saved after the branch so the stored text matches the final state, including a
            // WAIT_CLAIM set inside Load.
            ObscuredPrefs.SetString("AchiStatus" + type.ToString(), Mission_status.ToString());

            SoundManager.PlaySound("Launch");
            Constant.LogAnalytics("Menu Screen Action", "Touch achievement button", "claim achievement " + type.ToString(), 0L);
            Constant.LogFirebaseEvent("Claim achievement");

        }
       

    }

    /// <summary>
    /// Handler for NetWorkControl.On_GetTime on LOGIN rows: it refreshes only the bar and text from
    /// the login-day count against the current target and leaves the state unchanged.
    /// </summary>
    public void OnLoad(DateTime dt)
    {
        value = Constant.GetLoginDays();
        // Capped at 1 so a count past the target shows a full bar, e.g. 12 days against 10 gives 1
        // rather than 1.2.
        progress.fillAmount = Mathf.Min((float)value / reachValue, 1);
        progressTxt.text = value + "/" + reachValue;
    }
    public void Load()
    {
        // Stars show claimed tiers: with level 2, stars 0 and 1 are on and the rest are off.
        for (int i = 0; i < starLevels.Length; i++)
        {
            starLevels[i].SetActive(i < level);
        }

        // Default crystal reward per tier; the LOGIN case replaces it below.
        if (level == 0)
        {
            money = 5;
        }

        else if (level == 1)
        {
            money = 10;
        }
        else if (level == 2)
        {
            money = 20;
        }

        missionValue.text = money.ToString();
        switch (type)
        {
            case ACHIEVEMENT_TYPE.COIN:
                if (level == 0)
                {
                    reachValue = 10000;

                }
                else if (level == 1)
                {
                    reachValue = 100000;

                }
                else
                {
                    reachValue = 500000;
                }
                missionName.text = "Get Rich";
                // [VALUE] in the localized text becomes the target; only COIN formats it with
                // group separators, e.g. 100000 as 100,000.
                missionDes.text = CustomLocalization.Get("mission_coin").Replace("[VALUE]", reachValue.ToString("N0"));
                value = Constant.GetTotalCoinAll();
                break;

            case ACHIEVEMENT_TYPE.LOGIN:

                if (level == 0)
                {
                    money = 50;
                }

                else if (level == 1)
                {
                    money = 100;
                }
                else if (level == 2)
                {
                    money = 200;
                }
                missionValue.text = money.ToString();

                if (level == 0)
                {
                    reachValue = 3;
                }
                else if (level == 1)
                {
                    reachValue = 10;
                }
                else
                {
                    reachValue = 30;
                }
                missionName.text = "SpaceBoy Lover";
                missionDes.text = CustomLocalization.Get("achi_login").Replace("[VALUE]", reachValue.ToString());
                // Load runs again after each claim, so the handler is taken off before it is added:
                // one subscription, which OnDestroy removes.
                NetWorkControl.On_GetTime -= OnLoad;
                NetWorkControl.On_GetTime += OnLoad;
                value = Constant.GetLoginDays();
                break;
            case ACHIEVEMENT_TYPE.KILL:
                if (level == 0)
                {
                    reachValue = 100;
                }
                else if (level == 1)
                {
                    reachValue = 5000;
                }
                else
                {
                    reachValue = 10000;
                }
                missionName.text = "Bug Destroyer";
                missionDes.text = CustomLocalization.Get("achi_bug").Replace("[VALUE]", reachValue.ToString());
                value = Constant.GetTotalKill();
                break;
            case ACHIEVEMENT_TYPE.LEVEL:
                if (level == 0)
                {
                    reachValue = 3;
                }
                else if (level == 1)
                {
                    reachValue = 4;
                }
                else
                {
                    reachValue = 5;
                }
                missionName.text = "King of game";
                missionDes.text = CustomLocalization.Get("achi_level").Replace("[VALUE]", reachValue.ToString());
                // The counter is maxIndex + 1, so a maxIndex of 2 meets the tier-0 target of 3.
                value = MapItem.maxIndex + 1;
                break;
            case ACHIEVEMENT_TYPE.SCORE:
                if (level == 0)
                {
                    reachValue = 5000;
                }
                else if (level == 1)
                {
                    reachValue = 20000;
                }
                else
                {
                    reachValue = 50000;
                }
                missionName.text = "Best battle";
                missionDes.text = CustomLocalization.Get("achi_score").Replace("[VALUE]", reachValue.ToString());
                value = Constant.GetTotalScore();

                break;
            case ACHIEVEMENT_TYPE.STAR:
                if (level == 0)
                {
                    reachValue = 30;
                }
                else if (level == 1)
                {
                    reachValue = 60;
                }
                else reachValue = 90;
                value = MapController.instance.TotalStars;
                missionName.text = "Stars Collect";
                missionDes.text = CustomLocalization.Get("achi_star").Replace("[VALUE]", reachValue.ToString());
                break;
        }

        // Every listed type sets a nonzero target before this division.
        progress.fillAmount = Mathf.Min((float)value / reachValue, 1);
        progressTxt.text = value + "/" + reachValue;

        // Only INPROGRESS is promoted, so a COMPLETED row keeps its state even when the counter is
        // above target.
        if (Mission_status == STATUS.INPROGRESS && value >= reachValue)
        {
            Mission_status = STATUS.WAIT_CLAIM;
        }
    }
    private void OnDisable()
    {
    }
    private void OnDestroy()
    {
        // Removes the LOGIN subscription so the event stops calling into a destroyed row.
        NetWorkControl.On_GetTime -= OnLoad;
    }
  
}
