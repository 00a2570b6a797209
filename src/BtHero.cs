/*
 * Drives one hero-selection toggle. Start names the hero and shows its upgrade status. When the
 * toggle turns on, the shared hero detail view is filled for this hero, and if the hero is
 * unlocked its index is saved as the chosen hero. On enable the toggle is switched on when its
 * type matches the saved index, so the saved hero is selected again each time the panel opens.
 */
using UnityEngine;

public class BtHero : MonoBehaviour
{
    private void Start()
    {
        switch (type)
        {
            case PlayerData.TYPE.DEFAULT:
                nametxt.text = "Default";
                break;
            case PlayerData.TYPE.IRON:
                nametxt.text = "Iron boy";
                break;
            case PlayerData.TYPE.MONEY:
                nametxt.text = "Money Cheater";
                break;
            case PlayerData.TYPE.STORM:
                nametxt.text = "Storm trooper";
                break;
        }
        UpgradeStats();
    }

    public void UpgradeStats()
    {
        // Lock state is read again from player data on each call; a locked hero shows a red notice
        // and skips the upgrade count.
        this.isLock = PlayerData.IsLock(this.type);
        if (this.isLock == true)
        {
            this.upgrade.text = "Not Avaiable";
            this.upgrade.color = Color.red;
            return;
        }
        int upgradeTime = PlayerData.GetUpgradeTime(this.type);
        // Ten or more upgrades reads as Max; for example 4 upgrades shows "Upgrade: 4".
        if (upgradeTime >= 10)
        {
            this.upgrade.text = "Upgrade: Max";
        }
        else
        {
            this.upgrade.text = "Upgrade: " + upgradeTime;
        }
        this.upgrade.color = Color.yellow;
    }

    public void OnValueChange()
    {
        if (this.toggle.value == true)
        {
            HeroDetail.instance.Init(this.type, this);
            this.Selected();
        }
    }

    public void Selected()
    {
        if (!this.isLock)
        {
            PlayerData.SetIndex((int)this.type);
        }
    }

    private void OnEnable()
    {
        int index = PlayerData.GetIndex();
        if (index == (int)this.type)
        {
            this.toggle.Set(true);
        }
        // Runs even when the toggle was not set just above, so a toggle that is already on still
        // refreshes the detail view.
        this.OnValueChange();
    }

    private void OnDisable()
    {
        // A locked hero's toggle is cleared when hidden, so it does not stay selected.
        if(this.isLock == true)
        {
            toggle.Set(false);
        }
    }

    public void OnClickBt()
    {
        SoundManager.PlaySound("Button");
    }

    public PlayerData.TYPE type;

    public UILabel nametxt;

    public UILabel upgrade;

    public GameObject model;

    public UIToggle toggle;

    public bool isLock;
}
