using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card in the shop: name, bottom text, price and its lock / select / selected buttons.
/// </summary>
public class ItemShop : MonoBehaviour
{
    public Text nameTxt;
    public Text botText;
    public Text unlockValue;
    public GameObject btLock;
    public GameObject btSelect;
    public GameObject btSelected;
    public GameObject selectEffect;

    // Called once the card has finished appearing.
    public virtual void OnOpenDone()
    {
    }

    public virtual void OnClickSelect()
    {
        SoundManager.PlaySound("Button");
    }

    public virtual void OnClickInfo()
    {
        SoundManager.PlaySound("Button");
    }

    public virtual void Select()
    {
        btSelect.SetActive(false);
        btSelected.SetActive(true);
        selectEffect.SetActive(true);
    }

    public virtual void UnSelect()
    {
        btSelected.SetActive(false);
        selectEffect.SetActive(false);
    }
}
