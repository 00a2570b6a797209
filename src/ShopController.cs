using UnityEngine;

/// <summary>
/// The shop screen: the popup open in it and the view it switches to.
/// </summary>
public class ShopController : MonoBehaviour
{
    public static ShopController Instance;
    // The tab the shop opens on ("shop" is the gem shop).
    public static string startTab = "";
    public GameObject popupView;
    public GameObject targetView;
    // The view the shop opens on, and the gem shop's.
    public GameObject heroView;
    public GameObject shopView;

    void Awake()
    {
        Instance = this;
        if (startTab == "shop")
        {
            heroView.SetActive(false);
            shopView.SetActive(true);
            startTab = "";
        }
    }

    // Called by the current view once it has closed.
    public void OpenTargetView()
    {
        targetView.SetActive(true);
    }
}
