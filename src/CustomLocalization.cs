using SimpleJSON;
using UnityEngine;

/// <summary>
/// English text by key from Resources/Localization; an unknown key returns itself.
/// </summary>
public static class CustomLocalization
{
    private static JSONNode texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = JSON.Parse(Resources.Load<TextAsset>("Localization").text);
        }
        string text = texts[key].Value;
        return text == string.Empty ? key : text;
    }
}
