using UnityEngine;

/// <summary>
/// The map's gacha button.
/// </summary>
public class BtGacha : MonoBehaviour
{
    public static BtGacha instance;
    public Animator anim;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Puts the button back to its idle look after a draw.
    /// </summary>
    public void ResetGacha()
    {
        anim.Play("idle");
    }
}
