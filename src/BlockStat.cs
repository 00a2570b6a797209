using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One block of a hero's stat bar: filled, marked as the next upgrade, or empty.
/// </summary>
public class BlockStat : MonoBehaviour
{
    public Image block;
    public Sprite current;
    public Sprite upgrade;
    public Sprite empty;

    public void ActiveCurrent()
    {
        block.sprite = current;
    }

    public void ActiveUpgrade()
    {
        block.sprite = upgrade;
    }

    public void Deactive()
    {
        block.sprite = empty;
    }
}
