using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ability detail popup of the shop.
/// </summary>
public class AbilityView : MonoBehaviour
{
    public static AbilityView instance;
    public GameObject detail;
    public Text nameTxt;
    public Text levelTxt;

    void Awake()
    {
        instance = this;
    }

    public void OnOpenDetail(ItemAbility item)
    {
        detail.SetActive(true);
        // The card's name carries "\nLv.N" once active; the level has its own label here.
        string name = item.nameTxt.text;
        int lv = name.IndexOf("\nLv.");
        nameTxt.text = lv < 0 ? name : name.Substring(0, lv);
        levelTxt.text = "Lv." + ItemAbility.GetUpgradeTime(item.abilityType);
        ShopController.Instance.popupView = detail;
    }
}
