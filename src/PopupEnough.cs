/*
 * Shows a not-enough-currency message with alpha and scale tweens, and can send the player to the
 * shop tab.
 */
using UnityEngine;

public class PopupEnough : MonoBehaviour
{

    public UILabel title;
    public UILabel des;

    public void OnCancel()
    {
        GetComponent<TweenAlpha>().PlayReverse();
        #region
        GetComponent<TweenScale>().PlayReverse();
        #endregion
    }

    public void OnActive(int type)
    {
        GetComponent<TweenAlpha>().PlayForward();
        #region
        GetComponent<TweenScale>().PlayForward();
        #endregion

        // A type of 0 means coins; any other value shows the gem title.
        if (type == 0)
        {
            title.text = "Not Enough Coins";
        }
        else
        {
			title.text = "Not Enough Gem";
        }
    }

    public void OnPayGem()
    {
        SoundManager.PlaySound("Button");
        ShopController.startTab = "shop";
        if (Application.loadedLevelName == "MapSelect")
        {
            MapController.instance.loadingScr.Close("Upgrade1");
        }
    }
}
