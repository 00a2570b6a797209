/*
 * Shop button for one product ID. On start it shows the store's localized price and fades the
 * button to half alpha when IapManager says the product can't be bought. A click asks IapManager
 * to buy it. While the button is enabled, the payment-complete event goes to a virtual handler
 * that subclasses can fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMuaBan : MonoBehaviour {
    public string IDvatpham;
    public Text giaText;

	void Start () {
		Init();
	}
	
	protected void Init()
    {
        giaText.text = IapManager.Instance.GetProductLocalizePrice(IDvatpham);
        if (IapManager.Instance.CanBuy(IDvatpham))
        {
            CanvasGroup canvas = GetComponent<CanvasGroup>();
            // Without a CanvasGroup the fade is skipped and only the price is shown.
            if (canvas != null)
            {
                canvas.alpha = 1;
            }
        }
        else
        {
            CanvasGroup canvas = GetComponent<CanvasGroup>();
            if (canvas != null)
            {
                canvas.alpha = 0.5f;
            }
        }
    }

	void OnEnable()
	{ IapManager._OnCompletePayment += IapManager__OnCompletePayment;
	}

    protected virtual void IapManager__OnCompletePayment(string giaID)
    {
    }

    private void OnDisable()
    {
        IapManager._OnCompletePayment -= IapManager__OnCompletePayment;
    }

    private void OnDestroy()
    {
        IapManager._OnCompletePayment -= IapManager__OnCompletePayment;
    }

    public virtual void OnClickMua()
    {
       
            IapManager.Instance.PurchaseProduct(IDvatpham);
       
    }

}
