using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Helpers for Graph API results.
/// </summary>
public static class GraphUtil
{
    /// <summary>
    /// Reads picture.data.url; null when it is missing.
    /// </summary>
    public static string DeserializePictureURL(IDictionary<string, object> result)
    {
        IDictionary<string, object> picture, data;
        string url;
        if (Utilities.TryGetValue(result, "picture", out picture)
            && Utilities.TryGetValue(picture, "data", out data)
            && Utilities.TryGetValue(data, "url", out url))
            return url;
        return null;
    }

    /// <summary>
    /// Loads the image and calls back with it, or with null when the load fails.
    /// </summary>
    public static IEnumerator LoadImgEnumerator(string url, Action<Texture> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
            callback(www.texture);
        else
            callback(null);
    }
}
