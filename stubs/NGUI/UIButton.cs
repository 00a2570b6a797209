// Stand-in for NGUI's UIButton: holds the sprite name shown in the normal state.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
}
