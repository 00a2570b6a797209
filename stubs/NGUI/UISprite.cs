// Stand-in for NGUI's UISprite: a widget showing a named atlas sprite, optionally filled.
public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}
