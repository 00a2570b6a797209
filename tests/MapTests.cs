/*
 * Exercises the map screen's components inside the test host. Each test builds the pieces it needs
 * with their fields wired by hand, calls the methods a button press or the scene would call, and
 * moves the host on with Host.Step, Host.Run or RunUntil before asserting. Map() comes first in
 * most tests because the Coin, Gems and Playing helpers read CoinManager.instance and
 * SoundManager.instance. Online() and StartServer() bring in the game server for leaderboards,
 * server time and login days. Results are read back from UI fields, from ObscuredPrefs, and from
 * Application.loadedLevelName, which SceneManager.LoadScene sets in place of loading a scene.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The map screen's jobs, its popups among them, and the rules they rest on.</summary>
public class MapTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, but these members are static and outlive it, so
    /// each test resets them: no device sync yet, map 0 and no daily quest.
    /// </summary>
    public MapTests()
    {
        DeviceStatistics.isInit = false;
        DeviceStatistics.currentTime = string.Empty;
        MapDetail.selectedMap = 0;
        GameManager.IsDailyQuest = false;
    }

    static UILabel Label() { return Part<UILabel>(); }
    static Text UiText() { return Part<Text>(); }
    static int Coin { get { return CoinManager.instance.TotalCoin; } }
    static int Gems { get { return CoinManager.instance.TotalCrystal; } }
    /// <summary>
    /// A key that was never written reads as 8, the stamina of a fresh install. Starting a stage
    /// leaves 7, a day-2 reward gives 13 and a star reward of 10 gives 18.
    /// </summary>
    static int Stamina { get { return ObscuredPrefs.GetInt("STAMINA", 8); } }
    /// <summary>
    /// Fails the test when Host.RunUntil gives up before the condition holds.
    /// </summary>
    static void Until(Func<bool> done) { Assert.True(Host.RunUntil(done)); }
    static Sprite NamedSprite(string name) { return new Sprite(name, new Rect(0, 0, 80, 80)); }
    /// <summary>
    /// Finds the source by the clip name given in Map(); First throws if no source carries that
    /// name.
    /// </summary>
    static bool Playing(string clip) { return SoundManager.instance.sounds.First(a => a.name == clip).isPlaying; }

    /// <summary>The map scene's managers: coins, stamina, selection, sounds and the loading screen.</summary>
    static MapController Map()
    {
        Build<CoinManager>(null);
        Build<StaminaBoard>(null);
        Build<MapDetail>(null);
        // Puts one AudioSource for each clip name on the sound manager's object, named after its
        // clip, so Playing can look each sound up by name.
        Build<SoundManager>(s => s.sounds = new[] { "Button", "Start", "box", "box_done", "gacha", "gachadone" }
            .Select(n => { var a = Part<AudioSource>(s.gameObject, n); a.clip = new AudioClip(n); return a; }).ToArray());
        return Build<MapController>(m => { m.loadingScr = Part<LoadingScreen>(); m.chestView = Off("chest"); });
    }

    /// <summary>Start-up sync with the game server stand-in as that device.</summary>
    static DeviceStatistics Online(string device)
    {
        StartServer();
        // The device id is read from the ANDROID_ID variable, so the variable is set before
        // DeviceStatistics is built; the first test expects DeviceStatistics.androidID to equal
        // it.
        Environment.SetEnvironmentVariable("ANDROID_ID", device);
        var net = Build<NetWorkControl>(null);
        var ds = Build<DeviceStatistics>(null);
        // Waits for the whole start-up sync: init finished, a live connection, a server time and
        // at least one login day recorded.
        Until(() => DeviceStatistics.isInit && net.internetConnection
            && ds.systemTime != default(DateTime) && Constant.GetLoginDays() > 0);
        return ds;
    }

    static string Board(int world, int level)
    {
        string text = null;
        // The board arrives through the callback. If RunUntil times out, the helper returns an
        // empty string instead of failing, so callers polling with Until can simply ask again.
        DeviceStatistics.instance.GetListHighScore(world, level, 0, 10, t => text = t);
        Host.RunUntil(() => text != null);
        return text ?? "";
    }

    /// <summary>A leaderboard row (a prefab when inactive).</summary>
    static ScoreItem1 Row1(GameObject parent, bool active)
    {
        var r = Go("row", parent).AddComponent<ScoreItem1>();
        GameObject g = r.gameObject;
        r.rank = Part<Text>(g); r.userName = Part<Text>(g); r.score = Part<Text>(g); r.country = Part<Text>(g);
        r.avatar = Part<Image>(g);
        r.gameObject.SetActive(active);
        return r;
    }

    /// <summary>
    /// The NGUI counterpart of Row1, with UILabel fields and a UITexture in place of Text and
    /// Image.
    /// </summary>
    static ScoreItem Row(GameObject parent, bool active)
    {
        var r = Go("row", parent).AddComponent<ScoreItem>();
        GameObject g = r.gameObject;
        r.rank = Part<UILabel>(g); r.userName = Part<UILabel>(g); r.score = Part<UILabel>(g); r.country = Part<UILabel>(g);
        r.avatar = Part<UITexture>(g);
        r.gameObject.SetActive(active);
        return r;
    }

    static ButtonLevel Level(int index, GameObject ring)
    {
        return Build<ButtonLevel>(b =>
        {
            b.index = index;
            // Three star objects; the tests count the active ones to read how many stars are
            // shown.
            b.stars = Gos(3, b.gameObject);
            b.bg = Part<Image>(b.gameObject);
            b.normalStage = NamedSprite("normal"); b.lockStage = NamedSprite("lock"); b.bossStage = NamedSprite("boss");
            b.btName = Part<Text>(b.gameObject);
            b.widget = b.gameObject.AddComponent<CanvasGroup>();
            b.starHide = Go("starHide", b.gameObject);
            b.btLogin = Off("login", b.gameObject);
            b.selected = Off("selected", b.gameObject);
            b.friendView = Off("friends", b.gameObject);
            b.grid = Go("grid", b.friendView);
            // Both rows start inactive: friendPrefab sits beside the button and currentUser inside
            // the friend view, which the leaderboard tests expect to be shown after sign-in.
            b.friendPrefab = Row1(b.gameObject, false).gameObject;
            b.currentUser = Row1(b.friendView, false);
        }, ring);
    }

    static BtLevel NLevel(int index)
    {
        return Build<BtLevel>(b =>
        {
            // The tests read these back: the collider's enabled flag for a locked level, the
            // toggle to select a level, and the widget's alpha for fading.
            b.gameObject.AddComponent<Collider>();
            b.gameObject.AddComponent<UIToggle>();
            b.gameObject.AddComponent<UIWidget>();
            b.index = index;
            b.stars = Gos(3, b.gameObject);
            b.bg = Part<UISprite>(b.gameObject);
            b.btName = Part<UILabel>(b.gameObject);
            b.starHide = Go("starHide", b.gameObject);
            b.btLogin = Off("login", b.gameObject);
            b.friendView = Off("friends", b.gameObject);
            b.grid = Go("grid", b.friendView);
            b.grid.AddComponent<UIGrid>();
            b.friendPrefab = Row(b.gameObject, false).gameObject;
            b.currentUser = Row(b.friendView, false);
        }, Go("ring", Go("wheel")));
    }

    static ButtonAchievement Achievement(ButtonAchievement.ACHIEVEMENT_TYPE type)
    {
        return Build<ButtonAchievement>(a =>
        {
            a.type = type;
            a.gameObject.AddComponent<UISprite>();
            a.missionName = Label(); a.missionDes = Label(); a.missionValue = Label(); a.status = Label(); a.progressTxt = Label();
            a.progress = Part<UISprite>();
            a.btClaim = Part<UIButton>().gameObject;
            a.starLevels = Gos(3);
        });
    }

    /// <summary>The daily reward popup; day 2 gives 5 stamina, the other days coins.</summary>
    static PopupDailyReward DailyReward()
    {
        return Build<PopupDailyReward>(p =>
        {
            p.countDownText = UiText();
            p.btClaim = Go("claim");
            p.btBack = Go("back");
            p.packsView = Off("packs");
            p.anim = p.gameObject.AddComponent<InterfaceAnimManager>();
            p.grid = Go("grid");
            for (int i = 0; i < 7; i++)
                Build<ButtonDailyReward>(d =>
                {
                    // Day i+1 pays 100 * (i+1) coins, except the second day, which pays 5 stamina:
                    // 100, 5, 300, 400, 500, 600, 700.
                    d.value = i == 1 ? 5 : 100 * (i + 1);
                    d.rewardType = i == 1 ? ButtonDailyReward.REWARD_TYPE.STAMINA : ButtonDailyReward.REWARD_TYPE.COIN;
                    d.dayText = UiText();
                    d.valueText = Part<Text>(Go("value"));
                    d.icon = Part<Image>();
                    d.canvasGroup = d.gameObject.AddComponent<CanvasGroup>();
                    d.selected = Go("selected");
                    d.claimed = Off("claimed");
                }, p.grid);
        });
    }

    [Fact]
    public void StartUpSyncsDeviceDataAndTimeWithServer()
    {
        // Stored locally before the sync. The board fetched afterwards must list 1234 as this
        // device's score at position 1, so the start-up sync has to upload it.
        Constant.SetHighScore(3, 4, 1234);
        DateTime raised = default(DateTime);
        Action<DateTime> seen = t => raised = t;
        // Subscribed before the sync so the time event it raises is seen, and removed afterwards
        // because the event is static and outlives the test.
        NetWorkControl.On_GetTime += seen;
        var ds = Online("j5-device");
        NetWorkControl.On_GetTime -= seen;

        Assert.Equal("j5-device", DeviceStatistics.androidID);
        Assert.Equal("admob-stand-in-unit", ObscuredPrefs.GetString("admobID"));
        var mine = SimpleJSON.JSON.Parse(Board(3, 4))["my_info"];
        Assert.Equal("1234", mine["data"].Value);
        Assert.Equal(1, mine["position"].AsInt);

        DateTime now = ds.GetCurrentTime();
        Assert.InRange((now - DateTime.Now).TotalSeconds, -5, 5);
        // GetNextDayTime is the span left until the next midnight: added to now, it must land at
        // the start of the next day, within one second.
        Assert.InRange((now + ds.GetNextDayTime() - now.Date.AddDays(1)).TotalSeconds, 0, 1);
        Host.Run(2f);
        // The device time must move with the host: after a two-second run it reads about two
        // seconds later.
        Assert.InRange((ds.GetCurrentTime() - now).TotalSeconds, 1.9, 2.1);
        Assert.Equal(now.Date, raised.Date);
        Assert.Equal(1, Constant.GetLoginDays());
    }

    [Fact]
    public void LeaderboardRanksPostedScoresAndShowsOwnRankAfterALateSignIn()
    {
        Map();
        var ds = Online("j6-ann");
        ds.PushStage(1, 3, 900, 40, 5);
        // Switching the device id posts the second score as another player, so the board holds two
        // entries.
        DeviceStatistics.androidID = "j6-other";
        ds.PushStage(1, 3, 1500, 30, 9);
        DeviceStatistics.androidID = "j6-ann";
        Until(() => SimpleJSON.JSON.Parse(Board(1, 3))["leaderboard"].Count == 2);

        MapDetail.selectedMap = 1;
        Constant.UnLockLevel(1, 3);
        var ring = Go("ring", Go("wheel"));
        // This button is not the selected one; the sign-in wait below also waits for its own row,
        // so both buttons have to refresh.
        var closed = Level(2, ring);
        var bt = Level(3, ring);
        Until(() => bt.grid.transform.childCount == 2);
        var rows = Enumerable.Range(0, 2).Select(i => bt.grid.transform.GetChild(i).GetComponent<ScoreItem1>()).ToArray();
        // Rows are ranked by score, highest first: 1500 is rank 1 and 900 is rank 2.
        Assert.Equal(new[] { "1", "1500", "2", "900" }, new[] { rows[0].rank.text, rows[0].score.text, rows[1].rank.text, rows[1].score.text });
        Assert.True(bt.btLogin.activeSelf);

        SignIn("fb-j6", "Ann");
        string log = Logged(() =>
        {
            Build<FacebookManager>(null).Login();
            Host.RunUntil(() => bt.currentUser.rank.text != "" && closed.currentUser.rank.text != "");
        });
        // StartCoroutine by name logs this message when the named method returns no IEnumerator;
        // the refresh after sign-in must not reach that path.
        Assert.DoesNotContain("couldn't be started", log);
        Assert.False(bt.btLogin.activeSelf);
        Assert.True(bt.currentUser.gameObject.activeSelf);
        // Ann's own row shows her best score, 900, at rank 2, under her signed-in name.
        Assert.Equal(new[] { "2", "900", "Ann" }, new[] { bt.currentUser.rank.text, bt.currentUser.score.text, bt.currentUser.userName.text });
    }

    [Fact]
    public void UguiLevelButtonsShowProgressAndStartTheStage()
    {
        Map();
        MapDetail.selectedMap = 1;
        Constant.UnLockLevel(1, 2);
        Constant.SetLevelStars(1, 1, 3);
        Constant.SetLevelStars(1, 2, 1);
        var ring = Go("ring", Go("wheel"));
        var b = new[] { Level(1, ring), Level(2, ring), Level(3, ring) };
        // One step lets the buttons set themselves up. With level 2 unlocked and level 3 locked,
        // level 2 is expected to become the current and selected button.
        Host.Step();
        Assert.Same(b[1], ButtonLevel.currentLevel);
        Assert.Equal(2, MapDetail.selectedLevel);
        Assert.True(b[1].selected.activeSelf);
        // The stars shown follow the stored counts: 3 for level 1 and 1 for level 2.
        Assert.Equal(new[] { 3, 1 }, b.Take(2).Select(x => x.stars.Count(s => s.activeSelf)));
        Assert.Same(b[2].lockStage, b[2].bg.sprite);
        Assert.False(b[2].starHide.activeSelf);

        // A locked level loads no scene but still plays the Button sound.
        b[2].OnClickBt();
        Assert.Equal("", Application.loadedLevelName);
        Assert.True(Playing("Button"));
        GameManager.IsDailyQuest = true;
        // An unlocked level costs one stamina (8 becomes 7), loads Map1 for map 1, clears the
        // daily-quest flag, records level 1 as selected and plays Start.
        b[0].OnClickBt();
        Assert.Equal("Map1", Application.loadedLevelName);
        Assert.False(GameManager.IsDailyQuest);
        Assert.Equal(7, Stamina);
        Assert.Equal(1, MapDetail.selectedLevel);
        Assert.True(Playing("Start"));
        // After a step, the clicked button is fully opaque and larger than 0.6, while the other
        // buttons fade to alpha 0.4 and scale 0.6.
        Host.Step();
        Assert.Equal(1f, b[0].widget.alpha);
        Assert.True(b[0].transform.localScale.x > 0.6f);
        Assert.Equal(0.4f, b[1].widget.alpha, 3);
        Assert.Equal(0.6f, b[1].transform.localScale.x, 3);
    }

    [Fact]
    public void NguiLevelButtonsShowProgressAndStartTheStage()
    {
        Map();
        Constant.UnLockLevel(0, 8);
        Constant.SetLevelStars(0, 8, 2);
        // Level 8 is drawn as the boss stage, with its name hidden and 2 stars shown. Level 1 uses
        // the normal sprite; level 2 uses the locked sprite and has its collider off.
        var b = new[] { NLevel(1), NLevel(2), NLevel(8) };
        Assert.Same(b[2], BtLevel.currentLevel);
        Assert.Equal("stageboss", b[2].bg.spriteName);
        Assert.False(b[2].btName.gameObject.activeSelf);
        Assert.Equal(2, b[2].stars.Count(s => s.activeSelf));
        Assert.Equal("stagethuong", b[0].bg.spriteName);
        Assert.Equal("lockstage", b[1].bg.spriteName);
        Assert.False(b[1].GetComponent<Collider>().enabled);

        // Selection goes through the toggle: its value is set first, then the change handler reads
        // it and stores level 8 as the selected level.
        b[2].GetComponent<UIToggle>().value = true;
        b[2].OnValueChange();
        Assert.Equal(8, MapDetail.selectedLevel);
        Host.Step();
        Assert.Equal(1f, b[2].GetComponent<UIWidget>().alpha);
        Assert.Equal(0.4f, b[0].GetComponent<UIWidget>().alpha, 3);
        b[2].OnClickBt();
        // Map 0 loads the scene named Map, with no number.
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(7, Stamina);
    }

    [Fact]
    public void StageDoesNotStartWithoutStamina()
    {
        Map();
        // With no stamina the click loads nothing, and stamina stays at 0.
        ObscuredPrefs.SetInt("STAMINA", 0);
        NLevel(1).OnClickBt();
        Assert.Equal("", Application.loadedLevelName);
        Assert.Equal(0, Stamina);
    }

    [Fact]
    public void LeaderboardAsksForLoginThenShowsOwnRow()
    {
        Map();
        var fb = Build<FacebookManager>(null);
        var ds = Online("r4-device");
        ds.PushStage(2, 5, 700, 20, 3);
        // Waits until the pushed score appears on the board before building the button that reads
        // it.
        Until(() => Board(2, 5).Contains("700"));
        MapDetail.selectedMap = 2;
        Constant.UnLockLevel(2, 5);
        var b = NLevel(5);
        b.GetComponent<UIToggle>().value = true;
        b.OnValueChange();
        // The board has one entry, so the grid gets one row (rank 1, score 700), and the login
        // button is still offered.
        Until(() => b.grid.transform.childCount == 1);
        var row = b.grid.transform.GetChild(0).GetComponent<ScoreItem>();
        Assert.Equal(new[] { "1", "700" }, new[] { row.rank.text, row.score.text });
        Assert.True(b.btLogin.activeSelf);
        Assert.False(b.currentUser.gameObject.activeSelf);

        // Login before anyone has signed in leaves no player. After SignIn, Login sets the player,
        // stores auto_login as 1, and the button's own row appears in place of the login button.
        fb.Login();
        Assert.Null(FacebookManager.player);
        SignIn("fb-r4", "Bo");
        fb.Login();
        Assert.Equal("fb-r4", FacebookManager.player.userID);
        Assert.Equal(1, ObscuredPrefs.GetInt("auto_login"));
        Until(() => b.currentUser.gameObject.activeSelf);
        Assert.False(b.btLogin.activeSelf);
        Assert.Equal("Bo", b.currentUser.userName.text);
    }

    [Fact]
    public void AchievementClaimsThroughThreeTiers()
    {
        Map();
        Constant.SetTotalCoinAll(600000);
        var a = Achievement(ButtonAchievement.ACHIEVEMENT_TYPE.COIN);
        Host.Step();
        // Progress shows the total against the first tier's target of 10000.
        Assert.Equal("600000/10000", a.progressTxt.text);
        int start = Gems;
        // Each claim pays that tier's gems and moves to the next tier: 5, 10, then 20, which is 35
        // in all. A click after COMPLETED pays nothing.
        foreach (int pay in new[] { 5, 10, 20 })
        {
            Assert.Equal(ButtonAchievement.STATUS.WAIT_CLAIM, a.Mission_status);
            Assert.Equal(pay.ToString(), a.missionValue.text);
            a.OnClickClaim();
        }
        Assert.Equal(ButtonAchievement.STATUS.COMPLETED, a.Mission_status);
        Assert.Equal("COMPLETED", a.status.text);
        Assert.False(a.btClaim.activeSelf);
        a.OnClickClaim();
        Assert.Equal(start + 35, Gems);
    }

    [Fact]
    public void LoginDayCountsOncePerCalendarDayAndRedrawsLoginRow()
    {
        StartServer();
        Map();
        var row = Achievement(ButtonAchievement.ACHIEVEMENT_TYPE.LOGIN);
        // Reads 0/3 before any server time has arrived.
        Host.Step();
        Assert.Equal("0/3", row.progressTxt.text);
        int calls = 0;
        Action<DateTime> seen = t => calls++;
        NetWorkControl.On_GetTime += seen;
        // Each new NetWorkControl fetches the time once; calls counts those fetches.
        Build<NetWorkControl>(null);
        Until(() => calls == 1);
        Assert.Equal("1/3", row.progressTxt.text);
        int daily = ObscuredPrefs.GetInt("DailyMap");

        // A second fetch on the same day adds no login day and keeps the daily challenge already
        // picked.
        Build<NetWorkControl>(null);
        Until(() => calls == 2);
        Assert.Equal("1/3", row.progressTxt.text);
        Assert.Equal(daily, ObscuredPrefs.GetInt("DailyMap"));

        // Moving the stored last login day into the past makes the next fetch count a new day, so
        // the row reads 2/3.
        ObscuredPrefs.SetString("LastLoginDay", "2000-01-01");
        Build<NetWorkControl>(null);
        Until(() => calls == 3);
        Assert.Equal("2/3", row.progressTxt.text);

        // A claim runs Load again; once the row is gone, a later time fetch leaves it alone.
        row.Load();
        UnityEngine.Object.Destroy(row.gameObject);
        ObscuredPrefs.SetString("LastLoginDay", "2000-01-01");
        Build<NetWorkControl>(null);
        Until(() => calls == 4);
        NetWorkControl.On_GetTime -= seen;
        Assert.Equal("2/3", row.progressTxt.text);
    }

    [Fact]
    public void DailyRewardClaimsOnANewDayThenCountsDown()
    {
        Map();
        var fx = Build<EffectSpawn>(e => { e.coin = Off("coin"); e.gem = Off("gem"); e.stamina = Off("stamina"); });
        var ds = Online("j9-device");
        // The number of days from DateTime.MinValue to the server's time; after the claim,
        // globalDayReward is expected to hold this count.
        int today = (ds.GetCurrentTime() - DateTime.MinValue).Days;
        ObscuredPrefs.SetInt("MapTut1", 1);
        // With dayReward at 1, the popup is expected to offer the second day and mark the first as
        // claimed; claiming raises dayReward to 2.
        ObscuredPrefs.SetInt("dayReward", 1);
        ObscuredPrefs.SetInt("globalDayReward", today % 28 + 1);
        var popup = DailyReward();
        Host.Step();
        Assert.Same(popup.grid.transform.GetChild(1).GetComponent<ButtonDailyReward>(), popup.selectedReward);
        Assert.True(popup.grid.transform.GetChild(0).GetComponent<ButtonDailyReward>().claimed.activeSelf);
        Assert.True(popup.btClaim.activeSelf);

        popup.OnClaim();
        // Day 2 pays 5 stamina, so a fresh 8 becomes 13, and one effect object appears under the
        // effect spawner.
        Assert.Equal(13, Stamina);
        Assert.Equal(1, fx.transform.childCount);
        Assert.Equal(2, ObscuredPrefs.GetInt("dayReward"));
        Assert.Equal(today, ObscuredPrefs.GetInt("globalDayReward"));
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(popup.packsView.activeSelf);

        // A second popup on the same day stays hidden until Active is called, and then counts down
        // to the next reward as hh:mm:ss.
        var again = DailyReward();
        Host.Step();
        Assert.False(again.gameObject.activeSelf);
        again.Active();
        Host.Run(1.2f);
        Assert.Matches("^Next reward: <color=\"#42d7f4\">\\d\\d:\\d\\d:\\d\\d</color>$", again.countDownText.text);
        // The effect spawned by the claim is gone after the 1.2-second run.
        Assert.Equal(0, fx.transform.childCount);

        var day7 = popup.grid.transform.GetChild(6).GetComponent<ButtonDailyReward>();
        day7.itemName = Part<Text>().gameObject;
        // The seventh day's item is a hero, labelled with the RAMBO hero's name.
        day7.InitHero();
        Assert.Equal(Constant.GetHeroName(PlayerData.TYPE.RAMBO), day7.itemName.GetComponent<Text>().text);
    }

    [Fact]
    public void OfflineGivesNoLoginDayAndNoDailyReward()
    {
        Map();
        // The WWW class rebuilds its shared client when this variable changes, so later requests
        // go through this loopback proxy. The test expects them to fail, the connection flag to
        // drop, and neither a time event nor a login day to follow.
        Environment.SetEnvironmentVariable("GAME_WWW_PROXY", "http://127.0.0.1:9");
        bool raised = false;
        Action<DateTime> seen = t => raised = true;
        NetWorkControl.On_GetTime += seen;
        var net = Build<NetWorkControl>(n => n.internetConnection = true);
        Until(() => !net.internetConnection);
        NetWorkControl.On_GetTime -= seen;
        Assert.False(raised);
        Assert.Equal(0, Constant.GetLoginDays());

        ObscuredPrefs.SetInt("MapTut1", 1);
        var popup = DailyReward();
        Host.Step();
        // Without a connection, the popup shows the notice, offers no claim and stays hidden;
        // after Active and a 1.5-second run, the notice is still there.
        Assert.Equal("Need internet connection", popup.countDownText.text);
        Assert.False(popup.btClaim.activeSelf);
        Assert.False(popup.gameObject.activeSelf);
        popup.Active();
        Host.Run(1.5f);
        Assert.Equal("Need internet connection", popup.countDownText.text);
    }

    [Fact]
    public void LuckyDrawPaysTheGiftItShows()
    {
        Map();
        Constant.SetLevelStars(0, 1, 3);
        var gacha = Build<BtGacha>(g => g.anim = g.gameObject.AddComponent<Animator>());
        // One gift for each of the first nine gift types returned by Enum.GetValues.
        var gifts = ((BtGif.GIFT_TYPE[])Enum.GetValues(typeof(BtGif.GIFT_TYPE))).Take(9).Select(t => Build<BtGif>(g =>
        {
            g._type = t;
            g.text = Label();
            g.icon = Part<UISprite>();
            g.gameObject.AddComponent<TweenAlpha>();
        })).ToArray();
        var spin = Build<DailySpin>(s =>
        {
            s.selected = Part<UISprite>().transform;
            s.selected.gameObject.AddComponent<TweenAlpha>();
            s.BtStart = Go("start");
            s.inGame = Off("inGame");
            s.anim = s.gameObject.AddComponent<Animator>();
            s.effectTxt = Label();
            s.effectTxt.gameObject.SetActive(false);
            s.content1 = Part<TweenPosition>();
            s.content2 = Part<TweenPosition>();
        });
        Host.Step();
        Assert.Equal(9, gifts.Select(g => g.transform.localPosition).Distinct().Count());
        // 650 is formatted with N0 on both sides, so the check holds in any culture.
        Assert.Equal(650.ToString("N0"), gifts[0].text.text);

        int coins = Coin, gems = Gems;
        // Once the draw starts, the start button hides, and Back does not close the spin while it
        // runs.
        spin.OnStartDraw();
        Assert.False(spin.BtStart.activeSelf);
        spin.OnBack();
        Assert.True(spin.gameObject.activeSelf);
        Host.Run(11f);
        // Only coin and gem gifts can be drawn.
        int won = (int)spin.selected.parent.GetComponent<BtGif>()._type;
        // Coin gifts are types 0 to 2 and gem gifts are types 6 to 8. For example, type 1 pays
        // 1300 coins and no gems, while type 7 pays 4 gems and no coins, shown as "Gem + 4.".
        int[] pay = won < 3 ? new[] { new[] { 650, 1300, 5600 }[won], 0 } : new[] { 0, new[] { 2, 4, 10 }[won - 6] };
        Assert.Equal(pay[0] > 0 ? "Coins + " + pay[0].ToString("N0") : "Gem + " + pay[1] + ".", spin.effectTxt.text);
        Assert.Equal(pay, new[] { Coin - coins, Gems - gems });
        // After the 11-second run, the spin is back at the origin and the gacha animator is idle;
        // Back then closes the spin and shows the in-game view.
        Assert.Equal(Vector3.zero, spin.transform.position);
        Assert.True(gacha.anim.GetCurrentAnimatorStateInfo(0).IsName("idle"));
        spin.OnBack();
        Assert.False(spin.gameObject.activeSelf);
        Assert.True(spin.inGame.activeSelf);
    }

    static ButtonRewardStar StarReward(int index, int require)
    {
        return Build<ButtonRewardStar>(b =>
        {
            b.index = index;
            b.requireStars = require;
            b.buttonClaim = Off("claim");
            b.claimed = Off("claimed");
            b.textCoin = UiText(); b.textGem = UiText(); b.textStamina = UiText();
        });
    }

    [Fact]
    public void StarRewardPaysOncePerMapWhenStarsReachIt()
    {
        Map();
        var board = Build<RewardStarBoard>(r => r.notifi = Off("notifi"));
        MapDetail.selectedMap = 1;
        for (int l = 1; l <= 7; l++)
            Constant.SetLevelStars(1, l, 3);
        var reached = StarReward(2, 20);
        var far = StarReward(3, 24);
        Host.Step();
        Assert.True(reached.buttonClaim.activeSelf);
        Assert.True(board.notifi.activeSelf);
        Assert.False(far.buttonClaim.activeSelf);
        // Index 2 offers 15000 coins and 10 stamina; index 3 shows 200 gems.
        Assert.Equal(new[] { 15000.ToString("N0"), "10", 200.ToString("N0") },
            new[] { reached.textCoin.text, reached.textStamina.text, far.textGem.text });

        int coins = Coin;
        reached.OnClaim();
        Assert.Equal(coins + 15000, Coin);
        Assert.Equal(18, Stamina); // a fresh install's 8 plus 10
        Assert.False(board.notifi.activeSelf);
        Assert.True(reached.claimed.activeSelf);
        // A new button for the same index reads the claim back and shows it as claimed, with no
        // claim button.
        var reopened = StarReward(2, 20);
        Host.Step();
        Assert.True(reopened.claimed.activeSelf);
        Assert.False(reopened.buttonClaim.activeSelf);
    }

    [Fact]
    public void AdsChestGrantsCoinsAfterOpeningThenCloses()
    {
        Map();
        var chest = Build<ChestController>(c =>
        {
            c.chestType = ChestController.CHEST_TYPE.ADS;
            c.anim = Part<Animator>(c.gameObject);
            c.present = Off("present", c.gameObject);
            c.value = Label();
            c.hint = Label();
        });
        int coins = Coin;
        // The first click starts the open animation. Three seconds in, a second click neither pays
        // nor closes the chest.
        chest.OnClickOpen();
        Assert.True(chest.anim.GetCurrentAnimatorStateInfo(0).IsName("open"));
        Host.Run(3f);
        chest.OnClickOpen();
        Assert.True(chest.gameObject.activeSelf);
        Assert.Equal(coins, Coin);

        // About 6.7 seconds after opening, between 1000 and 4999 coins are paid and shown with N0
        // on the value label; the present is shown, the animation object hidden, and box_done
        // plays.
        Host.Run(3.7f);
        int got = Coin - coins;
        Assert.InRange(got, 1000, 4999);
        Assert.Equal(got.ToString("N0"), chest.value.text);
        Assert.True(chest.present.activeSelf);
        Assert.False(chest.anim.gameObject.activeSelf);
        Assert.True(Playing("box_done"));
        // Clicking again after the reward closes the chest; once reactivated, a click leaves it
        // open.
        chest.OnClickOpen();
        Assert.False(chest.gameObject.activeSelf);
        chest.gameObject.SetActive(true);
        chest.OnClickOpen();
        Assert.True(chest.gameObject.activeSelf);
    }

    [Fact]
    public void DailyChallengeShowsTodaysPickAndStartsIt()
    {
        StartServer();
        Map();
        Constant.UnLockLevel(2, 1);
        Build<NetWorkControl>(null);
        Until(() => ObscuredPrefs.GetInt("DailyMap", -1) >= 0);
        // DailyMap holds map * 8 + level. For example, 19 gives map 2 and level 3, shown as stage
        // "3-3" and loaded as the scene Map2.
        int map = ObscuredPrefs.GetInt("DailyMap") / 8, level = ObscuredPrefs.GetInt("DailyMap") % 8;
        int hero = DailyChallengeBoard.GetDailyHero(), gun = DailyChallengeBoard.GetDailyGun();
        Assert.InRange(map, 0, 2);
        Assert.InRange(level, 1, 7);
        var board = Build<DailyChallengeBoard>(b =>
        {
            b.content = Go("content");
            b.content.AddComponent<TweenPosition>();
            b.anim = Part<InterfaceAnimManager>();
            b.heroes = Enumerable.Range(0, 9).Select(i => NamedSprite("hero" + i)).ToArray();
            b.gunes = Enumerable.Range(0, 5).Select(i => NamedSprite("gun" + i)).ToArray();
            b.heroImage = Part<Image>();
            b.gunImage = Part<Image>();
            b.stageName = UiText(); b.heroName = UiText(); b.heroLevel = UiText(); b.heroSpecial = UiText(); b.gunName = UiText(); b.gunDes = UiText();
            b.heroHealth = Go("health").transform;
            Gos(8, b.heroHealth.gameObject);
        });
        board.Init();
        var type = (PlayerData.TYPE)hero;
        var con = GameData.GetInstance().listChar[type.ToString()];
        Assert.Equal((map + 1) + "-" + level, board.stageName.text);
        Assert.Equal(Constant.GetHeroName(type), board.heroName.text);
        Assert.Same(board.heroes[hero], board.heroImage.sprite);
        // One health pip is active for each point of the hero's health at its top upgrade, with at
        // most 8.
        Assert.Equal(Math.Min(8, con.listLevel[con.maxUpgrade - 1].health),
            Enumerable.Range(0, 8).Count(i => board.heroHealth.GetChild(i).gameObject.activeSelf));
        // The gun name is shown on one line, with each newline replaced by a space.
        Assert.Equal(Constant.GetGunName((GunData.TYPE)gun).Replace('\n', ' '), board.gunName.text);

        board.OnClickBt();
        // Starting the challenge costs one stamina (8 becomes 7), sets the daily-quest flag and
        // selects that map and level.
        Assert.Equal(map == 0 ? "Map" : "Map" + map, Application.loadedLevelName);
        Assert.True(GameManager.IsDailyQuest);
        Assert.Equal(7, Stamina);
        Assert.Equal(new[] { map, level }, new[] { MapDetail.selectedMap, MapDetail.selectedLevel });
    }

    static BtHighScore ScoreRow(int value, GameObject grid)
    {
        // r.name here is a label field of the row, not Object.name; the row's object name is read
        // through gameObject.name.
        return Build<BtHighScore>(r => { r.value = value; r.index = Label(); r.name = Label(); r.score = Label(); r.avatar = Part<UITexture>(); }, grid);
    }

    [Fact]
    public void HighScoreBoardOrdersRowsAndNamesOwnRow()
    {
        Map();
        SignIn("fb-h", "Cy");
        // 3 + 2 stars give the signed-in player a score of 5, which falls between the rows of 9
        // and 2.
        Constant.SetLevelStars(0, 1, 3);
        Constant.SetLevelStars(0, 2, 2);
        var grid = Go("grid").AddComponent<UIGrid>();
        var top = ScoreRow(9, grid.gameObject);
        var low = ScoreRow(2, grid.gameObject);
        var me = ScoreRow(0, grid.gameObject);
        Build<HighScoreBoard>(h => { h.playerHighScore = me; h.grid = grid; });
        Host.Step();
        Assert.Equal(new[] { "Cy", "5", "095" }, new[] { me.name.text, me.score.text, me.gameObject.name });
        // Rows are numbered by score, highest first: 9, then the player's 5, then 2.
        Assert.Equal(new[] { "1.", "2.", "3." }, new[] { top.index.text, me.index.text, low.index.text });
    }

    [Fact]
    public void NotEnoughPopupTitlesAndSendsToShopFromMap()
    {
        Map();
        var popup = Build<PopupEnough>(p =>
        {
            p.gameObject.AddComponent<TweenAlpha>();
            p.gameObject.AddComponent<TweenScale>();
            p.title = Label();
        });
        // An argument of 0 titles the popup for coins, and 1 titles it for gems.
        popup.OnActive(0);
        Assert.Equal("Not Enough Coins", popup.title.text);
        popup.OnActive(1);
        Assert.Equal("Not Enough Gem", popup.title.text);
        // From the MapSelect scene, paying with gems opens Upgrade1, and the shop built there
        // starts on its gems view with startTab cleared.
        SceneManager.LoadScene("MapSelect");
        popup.OnPayGem();
        Assert.Equal("Upgrade1", Application.loadedLevelName);
        var shop = Build<ShopController>(s => { s.heroView = Go("heroes"); s.shopView = Off("gems"); });
        Assert.True(shop.shopView.activeSelf && !shop.heroView.activeSelf);
        Assert.Equal("", ShopController.startTab);
    }

    [Fact]
    public void GemPopupKeepsTheMapsListOfOpenPopups()
    {
        var map = Map();
        var popup = Build<PopupGem>(p => p.anim = p.gameObject.AddComponent<InterfaceAnimManager>());
        popup.gameObject.SetActive(false);
        // Calling Active twice plays the appear animation twice but lists the popup only once
        // among the map's open views; Deactive hides it and empties that list.
        popup.Active();
        popup.Active();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(new[] { popup.gameObject }, map.listView);
        Assert.Equal(2, popup.anim.appearCount);
        popup.Deactive();
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(map.listView);
    }
}
