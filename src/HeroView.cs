/*
 * Drives the shop's hero tab. On first start it initialises every ItemHero and selects the one
 * whose playerType matches the saved player index. Each enable plays a staggered open animation,
 * and Close runs the close animations before handing control back to the ShopController. The arrow
 * buttons scroll the hero list with short tweens, and the detail handlers open the shared
 * PopupCharacter and register it as the shop's current popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroView : MonoBehaviour
{
    public static HeroView instance;
    public ItemHero[] heroes;
    private ItemHero selected;
    public PopupCharacter popupCharacter;
    public ScrollRect scroll;

    public void OnLeft()
    {
        float val = scroll.horizontalNormalizedPosition;
        // Each press moves 50/275 (about 0.18) of the normalized range, clamped at 0; from 0.1 the
        // tween runs to 0 over 0.2 s.
        LeanTween.value(gameObject, val, Mathf.Max(0, val - (50f / 275f)), 0.2f).setOnUpdate((float value) =>
        {
            scroll.horizontalNormalizedPosition = value;
        }).setEase(LeanTweenType.easeOutQuad);
    }

    public void OnRight()
    {
        float val = scroll.horizontalNormalizedPosition;
        // Mirror of OnLeft, clamped at 1, so from 0.9 the target is 1.
        LeanTween.value(gameObject, val, Mathf.Min(1, val + (50f / 275f)), 0.2f).setOnUpdate((float value) =>
        {
            scroll.horizontalNormalizedPosition = value;
        }).setEase(LeanTweenType.easeOutQuad);
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        int index = PlayerData.GetIndex();
        for (int i = 0; i < heroes.Length; i++)
        {
            heroes[i].Init();
            if ((int)heroes[i].playerType == index)
            {
                selected = heroes[i];
                selected.Select();
                continue;
            }
            heroes[i].UnSelect();
        }
    }

    void OnEnable()
    {
        // Cancels an OnCloseDone still pending from Close, so re-entering the tab does not jump on
        // to another view.
        CancelInvoke();
        StartCoroutine(Starting());
        Constant.LogAnalytics("Shop Screen Action", "Hero tab", "Show hero tab");
    }

    public void Close()
    {
        // Stops a staggered opening still in progress so no hero opens while the rest close; the
        // 0.3 s delay below lets the close animations play first.
        StopAllCoroutines();
        for (int i = 0; i < heroes.Length; i++)
        {
            heroes[i].Close();
        }

        Invoke("OnCloseDone", 0.3f);
    }

    public void OnCloseDone()
    {
        ShopController.Instance.OpenTargetView();
    }

    IEnumerator Starting()
    {
        // Unity runs OnEnable before the first Start, so this delay also lets Start initialise the
        // heroes before Open is called on them.
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < heroes.Length; i++)
        {
            heroes[i].Open();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void OnOpenDetail(int aType, ItemHero item)
    {
        popupCharacter.gameObject.SetActive(true);
        popupCharacter.Init((PlayerData.TYPE)aType, item);
        ShopController.Instance.popupView = popupCharacter.gameObject;
        Constant.LogAnalytics("Shop Screen Action", "Hero tab", "View hero detail_" + item.playerType);
        Constant.LogAnalytics("Upgrade Character", "Show popup", item.playerType.ToString());
    }

    public void OnOpenDetailBuy(int aType, ItemHero item)
    {
        popupCharacter.gameObject.SetActive(true);
        // Differs from OnOpenDetail only in calling InitLock instead of Init.
        popupCharacter.InitLock((PlayerData.TYPE)aType, item);
        ShopController.Instance.popupView = popupCharacter.gameObject;
        Constant.LogAnalytics("Shop Screen Action", "Hero tab", "View hero detail_" + item.playerType);
        Constant.LogAnalytics("Upgrade Character", "Show popup", item.playerType.ToString());
    }
}
