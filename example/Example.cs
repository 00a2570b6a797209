/*
 * Starts the game server at a local URL and points the GAME_WWW_PROXY and GAME_WWW_CA variables at
 * it. It then builds the MapSelect screen's components in code, filling each one's fields before
 * it wakes. NetWorkControl and DeviceStatistics are built and run until the sync is done. The map
 * controller, detail, stamina board, eight stage buttons and one login achievement row follow.
 * After Host.Run it prints the scene, server time, each stage's state, the current stage's
 * leaderboard and the achievement, then stops the server.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host for the MapSelect screen: starts the game server stand-in, builds the screen's
/// GameObjects from the real classes, runs frames and prints what the labels show.
/// </summary>
public static class Example
{
    /// <summary>
    /// New objects start active, and SetParent with false keeps the local transform as set, so a
    /// child's localPosition, as on the stage ring, is measured from its parent.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Part<T>(GameObject parent, string name) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    // A leaderboard row with labels and picture of its own.
    static ScoreItem1 Row(GameObject go)
    {
        var row = go.AddComponent<ScoreItem1>();
        row.rank = Part<Text>(go, "Rank");
        row.userName = Part<Text>(go, "User");
        row.score = Part<Text>(go, "Score");
        row.country = Part<Text>(go, "Country");
        row.avatar = Part<Image>(go, "Avatar");
        return row;
    }

    // As a scene loads: inspector fields are set before Awake runs.
    static T Build<T>(GameObject go, Action<T> setup) where T : Component
    {
        // AddComponent on an inactive object defers Awake and OnEnable, so setup fills the fields
        // first and SetActive(true) then wakes the component with them in place; otherwise Awake
        // would see them unset.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        setup(c);
        go.SetActive(true);
        return c;
    }

    public static void Main()
    {
        string url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5080");
        var server = GameServerProgram.Start(url);
        // Both variables are set after the server has started and before any game component is
        // built.
        Environment.SetEnvironmentVariable("GAME_WWW_PROXY", url);
        Environment.SetEnvironmentVariable("GAME_WWW_CA", GameServerProgram.CertificateFile);

        SceneManager.LoadScene("MapSelect");
        Build<NetWorkControl>(Go("NetWorkControl"), n => { });
        Build<DeviceStatistics>(Go("DeviceStatistics"), d => { });
        // The server sync runs first, as it does before the map opens.
        Host.RunUntil(() => DeviceStatistics.isInit && NetWorkControl.instance.internetConnection);
        // The loading screen is its own root object, active from creation, not a child of
        // MapController.
        Build<MapController>(Go("MapController"), m => m.loadingScr = Part<LoadingScreen>(null, "Loading"));
        Build<MapDetail>(Go("MapDetail"), d => { });
        Build<StaminaBoard>(Go("StaminaBoard"), s => { });

        // The eight stage buttons of map 0, on a ring under the map's pivot.
        GameObject pivot = Go("Ring", Go("Map"));
        var buttons = new ButtonLevel[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject bt = Go("Stage" + (i + 1), pivot);
            bt.transform.localPosition = new Vector3(0, 0, i * 75);
            // Setup runs inside Build before the loop moves on, so the captured i gives indexes 1
            // to 8 and bt is this iteration's object.
            buttons[i] = Build<ButtonLevel>(bt, b =>
            {
                b.index = i + 1;
                b.bg = bt.AddComponent<Image>();
                b.widget = bt.AddComponent<CanvasGroup>();
                b.btName = Part<Text>(bt, "Name");
                b.starHide = Go("Stars", bt);
                b.stars = new[] { Go("Star1", b.starHide), Go("Star2", b.starHide), Go("Star3", b.starHide) };
                b.selected = Go("Selected", bt);
                b.selected.SetActive(false);
                b.friendView = Go("Friends", bt);
                b.friendView.SetActive(false);
                b.btLogin = Go("Login", b.friendView);
                b.grid = Go("Grid", b.friendView);
                b.currentUser = Row(Go("Me", b.friendView));
                // The row template is a root object, deactivated before Row adds its ScoreItem1,
                // so that component does not wake on it.
                b.friendPrefab = Go("Row");
                b.friendPrefab.SetActive(false);
                Row(b.friendPrefab);
            });
        }

        GameObject rowGo = Go("AchievementLogin");
        var achievement = Build<ButtonAchievement>(rowGo, a =>
        {
            rowGo.AddComponent<UISprite>();
            a.type = ButtonAchievement.ACHIEVEMENT_TYPE.LOGIN;
            a.missionName = Part<UILabel>(rowGo, "Name");
            a.missionDes = Part<UILabel>(rowGo, "Des");
            a.missionValue = Part<UILabel>(rowGo, "Value");
            a.status = Part<UILabel>(rowGo, "Status");
            a.progressTxt = Part<UILabel>(rowGo, "ProgressText");
            a.valueIcon = Part<UISprite>(rowGo, "Icon");
            a.progress = Part<UISprite>(rowGo, "Progress");
            a.btClaim = Go("Claim", rowGo);
            a.btClaim.AddComponent<UIButton>();
            a.bgProgress = Go("ProgressBg", rowGo);
            a.starLevels = new[] { Go("Tier1", rowGo), Go("Tier2", rowGo), Go("Tier3", rowGo) };
        });

        Host.Run(1f);

        Console.WriteLine("Scene: " + Application.loadedLevelName);
        Console.WriteLine("Server time: " + DeviceStatistics.instance.GetCurrentTime() + ", next reward in " + DeviceStatistics.instance.GetNextDayTime().ToString(@"hh\:mm\:ss"));
        // btLogin is created active, so activeInHierarchy shows whether its Friends parent is
        // shown.
        foreach (ButtonLevel b in buttons)
            Console.WriteLine("Stage " + b.btName.text + (b.IsLock ? " locked" : " open") + (b.selected.activeSelf ? ", selected" : "")
                + (b.btLogin.activeInHierarchy ? ", login button shown" : ""));
        Console.WriteLine("Selected stage: " + MapDetail.selectedLevel);
        // GetComponentsInChildren skips inactive objects by default, so only shown rows under the
        // current stage's grid print.
        foreach (ScoreItem1 r in ButtonLevel.currentLevel.grid.GetComponentsInChildren<ScoreItem1>())
            Console.WriteLine("  " + r.rank.text + ". " + r.userName.text + " " + r.score.text);
        Console.WriteLine("Achievement: " + achievement.missionName.text + " - " + achievement.missionDes.text + " - "
            + achievement.progressTxt.text + " - reward " + achievement.missionValue.text + " - " + achievement.Mission_status);
        server.StopAsync().GetAwaiter().GetResult();
    }
}
