/*
 * Hides both tutorial arrow buttons on a press, but only while the left one is still shown.
 */
using UnityEngine;

public class BtTut : MonoBehaviour
{
    public void OnPress()
    {
        if(btLeft.activeInHierarchy == true)
        {
            btLeft.SetActive(false);
            btright.SetActive(false);
        }
    }

    public GameObject btLeft;

    public GameObject btright;
}
