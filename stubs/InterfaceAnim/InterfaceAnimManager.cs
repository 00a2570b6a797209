// Stand-in for the InterfaceAnimManager UI animation package: shows its panel and records that it appeared.
using UnityEngine;

public class InterfaceAnimManager : MonoBehaviour
{
    public int appearCount;

    public void forceAppear(bool instant)
    {
        gameObject.SetActive(true);
        appearCount++;
    }
}
