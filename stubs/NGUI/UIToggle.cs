// Stand-in for NGUI's UIToggle: an on/off state (its listeners are called by the game itself).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value;

    public void Set(bool state)
    {
        value = state;
    }
}
