/*
 * Shows a product's price as localized by the IAP manager, looked up by the id passed to Init.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class BtPackSale : MonoBehaviour
{

    public void Init(string price)
    {
		newPrice.text = IapManager.Instance.GetProductLocalizePrice(price);
    }

    public Text newPrice;
}
