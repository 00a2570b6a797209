/*
 * Signs in with Facebook read permissions, then on success asks the Graph API for the user's
 * profile and keeps it in static fields the game shares. Login starts the chain, and OnLogin stops
 * silently on an error or a cancel. OnPlayerData fills a new FacebookPlayer, stores the email or
 * an empty string, sets the saved auto_login flag and raises onGetPlayerData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Facebook sign-in: after the login the user's id, first name and email are read from /me.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookPlayer player;
    public static string email = string.Empty;
    public static event Action onGetPlayerData;

    public void Login()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, OnLogin);
    }

    void OnLogin(ILoginResult result)
    {
        if (result.Error != null || result.Cancelled)
            return;
        FB.API("/me?fields=id,first_name,email,picture.width(120).height(120)", HttpMethod.GET, OnPlayerData, null);
    }

    void OnPlayerData(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        FacebookPlayer p = new FacebookPlayer();
        Utilities.TryGetValue<string>(result.ResultDictionary, "id", out p.userID);
        Utilities.TryGetValue<string>(result.ResultDictionary, "first_name", out p.userName);
        string mail;
        email = Utilities.TryGetValue<string>(result.ResultDictionary, "email", out mail) ? mail : string.Empty;
        // The player is replaced only after all fields are read, so listeners of onGetPlayerData
        // see the new one.
        player = p;
        ObscuredPrefs.SetInt("auto_login", 1);
        if (onGetPlayerData != null)
            onGetPlayerData();
    }
}
