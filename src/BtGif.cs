/*
 * Sets up a reward slot's label and icon once, in Start, from the gift type chosen on the
 * component: coin rewards show an amount that grows with the player's total map stars, gem rewards
 * swap in a gem icon with a fixed count, the box and buff types swap sprite and caption, and the
 * empty type hides both.
 */
using UnityEngine;

public class BtGif : MonoBehaviour
{
    public enum GIFT_TYPE
    {
        COIN_SMALL,
        COIN_NORMAL,
        COIN_BIG,
        BOX,
        BUFF_COIN,
        BUFF_DAMAGE,
        GEM,
        GEM1,
        GEM2,
        EMPTY
    }

    void Start()
    {
        switch (_type)
        {
            // Coin amounts are a base plus a per-star bonus, formatted with "N0" group separators
            // and no decimals; for example 12 stars gives 500 + 12 × 50 = 1,100 here, 2,200 for
            // the normal tier and 7,400 for the big tier.
            case GIFT_TYPE.COIN_SMALL:
                text.text = (500 + MapController.instance.TotalStars * 50).ToString("N0");
                break;
            case GIFT_TYPE.COIN_NORMAL:
                text.text = (1000 + MapController.instance.TotalStars * 100).ToString("N0");
                break;
            case GIFT_TYPE.COIN_BIG:
                text.text = (5000 + MapController.instance.TotalStars * 200).ToString("N0");
                break;
            case GIFT_TYPE.GEM:
                icon.spriteName = "rubyicon";
                icon.MakePixelPerfect();
                text.text = "1 gems";
                break;
            case GIFT_TYPE.GEM1:
                icon.spriteName = "rubyicon";
                icon.MakePixelPerfect();
                text.text = "2 gems";
                break;
            case GIFT_TYPE.GEM2:
                icon.spriteName = "rubyicon";
                icon.MakePixelPerfect();
                text.text = "5 gems";
                break;
            // The box shows no caption, so its icon is resized to 70 by 70 and moved to the slot's
            // local origin.
            case GIFT_TYPE.BOX:
                text.gameObject.SetActive(false);
                icon.spriteName = "weponbox";
                icon.SetDimensions(70, 70);
                icon.transform.localPosition = Vector3.zero;
                break;
            case GIFT_TYPE.BUFF_COIN:
                text.text = "Lucky";
                icon.spriteName = "4leaf";
                break;
            case GIFT_TYPE.BUFF_DAMAGE:
                text.text = "Power up";
                icon.spriteName = "combo";
                break;
            case GIFT_TYPE.EMPTY:
                text.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                break;
        }
    }

    void Update()
    {
    }

    public GIFT_TYPE _type;

    public UILabel text;

    public UISprite icon;
}
