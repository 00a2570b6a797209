/*
 * A purchase button for a one-time pack. The bought flag is read from obscured prefs under the
 * pack's product id, and a bought pack shows green "Bought" text with the second button sprite.
 * Clicks reach the base purchase flow only while the pack is unbought.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class BtPack : ButtonMuaBan
{
    void Start()
    {
        this.isBuy = ObscuredPrefs.GetBool(IDvatpham, false);
        this.Init();
        if (isBuy)
        {
            giaText.text = "<color=\"green\">Bought</color>";
            buttonBuy.sprite = buttonImage[1];
        }
    }

    public override void OnClickMua()
    {
        if(isBuy == false)
        {
            base.OnClickMua();
        }
    }

    protected override void IapManager__OnCompletePayment(string giaID)
    {
        // The base handler runs first, then a payment for this pack switches the button to its bought state.
        base.IapManager__OnCompletePayment(giaID);
        if (giaID != IDvatpham) return;
        this.isBuy = true;

        giaText.text = "<color=\"green\">Bought</color>";
        buttonBuy.sprite = buttonImage[1];
    }

    public Image buttonBuy;
    public Sprite[] buttonImage;
    private bool isBuy;
}
