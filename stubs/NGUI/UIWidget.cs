// Stand-in for NGUI's UIWidget: the base of the NGUI widgets, holding colour, alpha and size.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // With no atlas here there is no pixel size to take, so the widget keeps its size.
    public virtual void MakePixelPerfect()
    {
    }
}
