/*
 * A premium purchase button. Start loads the premium flag, day count and start date from obscured
 * prefs, and an active premium shows "Active" with the days left of a 30-day bonus.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class BtPremium : ButtonMuaBan
{
    private void Start()
    {
        this.isPremium = ObscuredPrefs.GetBool("premium", false);
        this.count = ObscuredPrefs.GetInt("premium_count", 0);
        this.startDate = Convert.ToDateTime(ObscuredPrefs.GetString("premium_day", DateTime.Today.ToString()));
        if (this.isPremium == false)
        {
			Init();
        }
        else
        {
            giaText.text = "<color=\"green\">Active</color>";
            // With 12 days counted this shows "18 day bonus".
            timeLeft.text = (30 - count).ToString() + " day bonus";
        }
    }

    protected override void IapManager__OnCompletePayment(string giaID)
    {
        // Only the "premium" id is handled here, and the base handler is not called.
        if (giaID == "premium")
        {
            this.isPremium = true;
            giaText.text = "<color=\"green\">Active</color>";
            timeLeft.text = (30 - count).ToString();
        }
    }

    public override void OnClickMua()
    {
        if (isPremium == false)
        {
            // The purchase goes straight to the IAP manager and does not pass through the base
            // click handler.
            IapManager.Instance.PurchaseProduct(IDvatpham);
        }
    }


    private bool isPremium;

    private int count;

    private DateTime startDate;

    public Text timeLeft;
}
