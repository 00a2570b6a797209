/*
 * Sets up one day's tile in the daily reward popup. Init labels the day and hands the selected
 * tile to PopupDailyReward. It dims and marks as claimed any earlier day. InitHero and InitGem
 * switch the tile to a named item or to a fixed amount of gems.
 */
using UnityEngine;

using UnityEngine.UI;

public class ButtonDailyReward : MonoBehaviour
{
    public enum REWARD_TYPE
    {
        COIN, STAMINA, GEM, HERO, GUN
    }
    public int dayIndex;
    public int value;
    public Text dayText;
    public Text valueText;
    public Image icon;
    public Image currency;
    public REWARD_TYPE rewardType;
    public CanvasGroup canvasGroup;
    public GameObject selected;
    public GameObject itemName;
    public Sprite gem, gun, hero;
    public GameObject claimed;

    public void Init(int day,  bool isSelected, int currentDay)
    {
        selected.SetActive(isSelected);
        dayIndex = day;
        dayText.text = "Day " + dayIndex;

        // The selected tile is not dimmed, even when its day is earlier than currentDay.
        if (isSelected)
        {
            PopupDailyReward.instance.selectedReward = this;
        }
        else if (dayIndex < currentDay)
        {
            canvasGroup.alpha = 0.5f;
            valueText.transform.parent.gameObject.SetActive(false);
            claimed.SetActive(true);
        }
        // The text comes from value as set beforehand, even when its parent label is hidden;
        // InitGem later writes its own 200.
        valueText.text = value.ToString("N0");
    }

    public void InitHero()
    {
        valueText.gameObject.SetActive(false);
        itemName.gameObject.SetActive(true);
        itemName.GetComponent<Text>().text = "Bracer";
        icon.sprite = hero;

        icon.SetNativeSize();
        rewardType = REWARD_TYPE.HERO;

    }

    public void InitGem()
    {
        valueText.gameObject.SetActive(true);
        itemName.gameObject.SetActive(false);
        value = 200;
        valueText.text = value.ToString("N0");
        rewardType = REWARD_TYPE.GEM;
        icon.sprite = gem;
        icon.SetNativeSize();

    }

    public void InitGun()
    {

    }


}
