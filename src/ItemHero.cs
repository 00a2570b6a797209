using UnityEngine;

/// <summary>
/// Hero card in the shop's hero list: name, level or unlock price, and selection.
/// </summary>
public class ItemHero : ItemShop
{
    public PlayerData.TYPE playerType;
    private bool isLock;
    private bool isSelect;

    public void Init()
    {
        CheckUpdate();
    }

    // Redraws the card after an upgrade or unlock.
    public void CheckUpdate()
    {
        isLock = PlayerData.IsLock(playerType);
        nameTxt.text = Constant.GetHeroName(playerType);
        if (isLock)
        {
            botText.text = "Locked";
            unlockValue.text = GameData.GetInstance().listChar[playerType.ToString()].unlockCost.ToString("N0");
        }
        else
        {
            botText.text = "Lv." + (PlayerData.GetUpgradeTime(playerType) + 1);
        }
        btLock.SetActive(isLock);
        btSelect.SetActive(!isLock && !isSelect);
        btSelected.SetActive(!isLock && isSelect);
    }

    // Saves this hero as the one played and unselects the other cards.
    public override void Select()
    {
        PlayerData.SetIndex((int)playerType);
        foreach (ItemHero hero in HeroView.instance.heroes)
        {
            if (hero != this) hero.UnSelect();
        }
        isSelect = true;
        base.Select();
    }

    public override void UnSelect()
    {
        base.UnSelect();
        isSelect = false;
        btSelect.SetActive(!isLock);
    }

    public override void OnClickSelect()
    {
        base.OnClickSelect();
        if (!isLock) Select();
    }

    // An owned hero opens its upgrade popup, a locked one its unlock popup.
    public override void OnClickInfo()
    {
        base.OnClickInfo();
        if (isLock)
            HeroView.instance.OnOpenDetailBuy((int)playerType, this);
        else
            HeroView.instance.OnOpenDetail((int)playerType, this);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        OnOpenDone();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
