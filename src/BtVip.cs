/*
 * A VIP purchase button. The flag comes from obscured prefs under "vip", and an active VIP shows
 * green "Active" text. Clicks buy the product directly only while VIP is inactive, and only a
 * "vip" payment turns it on.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class BtVip : ButtonMuaBan
{
    private void Start()
    {
        this.isVip = ObscuredPrefs.GetBool("vip", false);
        if (this.isVip == true)
        {
            giaText.text = "<color=\"green\">Active</color>";
        }
        else
        {
			Init();
        }
    }

    public override void OnClickMua()
    {
        if(isVip == false)
        {
            IapManager.Instance.PurchaseProduct(IDvatpham);
        }
    }

    protected override void IapManager__OnCompletePayment(string giaID)
    {
        if (giaID == "vip")
        {
            this.isVip = true; 
            giaText.text = "<color=\"green\">Active</color>";
        }
    }

    private bool isVip;
}
