// Stand-in for NGUI's UICamera: the camera of the UI the current event goes through (set by the host).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
}
