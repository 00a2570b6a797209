/*
 * Shop entry for one ability upgrade. It reads the ability's level (0 to 5) from ObscuredPrefs,
 * labels itself, shows the next price from Constant.luckyPrice and toggles its buttons. OnClickBuy
 * spends coins to raise the level and redraws through CheckUpdate, while lock state and selection
 * only switch the inherited lock, select and selected buttons.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;


public class ItemAbility : ItemShop
{
    public ABILITY_TYPE abilityType;
    public bool isSelect;
    public GameObject bgbuy;
    public Sprite btDisable, btEnable;

    public enum ABILITY_TYPE
    {
        LUCK,
        MAGNET,
        NONSTOP,
        SHIELD,
        TIME,
        DASH,
        MAX
    }

    private bool isLock;

    /// <summary>
    /// Setting true hides both select buttons behind the lock; setting false shows btSelect but
    /// leaves btSelected as it was.
    /// </summary>
    public bool IsLock
    {
        set
        {
            isLock = value;
            if (isLock)
            {
                btLock.SetActive(true);
                btSelect.SetActive(false);
                btSelected.SetActive(false);
            }
            else
            {
                btLock.SetActive(false);
                btSelect.SetActive(true);
            }
        }
        get
        {
            return isLock;
        }
    }

    // Use this for initialization
    void Start()
    {
        botText.gameObject.SetActive(true);
        CheckUpdate();
    }

    public void CheckUpdate()
    {
        Init();
        // Only four types get a name here; MAGNET, DASH and MAX keep whatever nameTxt already
        // holds.
        switch (abilityType)
        {
            case ABILITY_TYPE.LUCK:
                nameTxt.text = "Luck";
                break;
            case ABILITY_TYPE.SHIELD:
                nameTxt.text = "Shield";
                break;
            case ABILITY_TYPE.NONSTOP:
                nameTxt.text = "Combo\nkeeper";
                break;
            case ABILITY_TYPE.TIME:
                nameTxt.text = "Time\nFrozen";
                break;
        }

        int index = GetUpgradeTime(abilityType);
        // Level 5 is the top, so the buy panel hides; below it luckyPrice[level] is the next price
        // (level 2 shows luckyPrice[2]), and the first child image of btSelected shows btDisable
        // when coins fall short.
        if (index >= 5)
        {
            bgbuy.SetActive(false);
        }
        else
        {
            bgbuy.SetActive(true);
            unlockValue.text = Constant.luckyPrice[index].ToString("N0");
            Image btSel = btSelected.transform.GetChild(0).GetComponent<Image>();
            if (CoinManager.instance.TotalCoin < Constant.luckyPrice[index])
            {
                btSel.sprite = btDisable;
            }
            else
            {
                btSel.sprite = btEnable;
            }
        }

        // Level 0 shows the inactive text and the plain select button; any higher level shows the
        // active text in green, appends the level such as "Lv.3", and keeps btSelected only while
        // another upgrade can be bought.
        if (index == 0)
        {
            botText.text = CustomLocalization.Get("inactive");//Chưa được kích hoạt
            botText.color = Color.white;
            btSelected.SetActive(false);
            selectEffect.SetActive(false);
            btSelect.SetActive(true);
        }
        else
        {
            botText.text = CustomLocalization.Get("active");//Đã được kích hoạt
            botText.color = Color.green;
            nameTxt.text += "\nLv." + GetUpgradeTime(abilityType);
            selectEffect.SetActive(true);
            btSelected.SetActive(index < 5);
            btSelect.SetActive(false);
        }
    }

    public static int GetUpgradeTime(ABILITY_TYPE type)
    {
        // The key is "upgrade" plus the enum name, e.g. "upgradeSHIELD", and a missing key counts
        // as level 0.
        return ObscuredPrefs.GetInt("upgrade" + type, 0);
    }

    public void Init()
    {

    }

    public override void OnOpenDone()
    {
        base.OnOpenDone();
    }

    public override void OnClickSelect()
    {
        base.OnClickSelect();
        Select();
    }

    public override void OnClickInfo()
    {
        base.OnClickInfo();
        AbilityView.instance.OnOpenDetail(this);
    }

    public override void UnSelect()
    {
        base.UnSelect();
        btLock.SetActive(IsLock);
        btSelect.SetActive(!IsLock);
        btSelected.SetActive(false);
        selectEffect.SetActive(false);
        isSelect = false;
    }

    public void OnClickBuy()
    {
        int index = GetUpgradeTime(abilityType);
        // Buys the next level when below the top (5) and the coins cover its price.
        if (index < 5 && CoinManager.instance.TotalCoin >= Constant.luckyPrice[index])
        {
            // At level 2 with enough coins, luckyPrice[2] is deducted, the stored level becomes 3
            // and the card redraws.
            CoinManager.instance.TotalCoin -= Constant.luckyPrice[index];
            ObscuredPrefs.SetInt("upgrade" + abilityType, index + 1);
            CheckUpdate();
        }
    }
}
