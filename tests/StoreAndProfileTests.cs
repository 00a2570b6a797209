/*
 * Runs the store, its buttons, the profile backup and restore, and the saved-progress rules these
 * depend on. Purchases through IapManager are declined unless
 * StandardPurchasingModule.PayNextPurchase is called first. Store() subscribes two shared static
 * handlers that record the product id of the last completed or failed purchase. The constructor
 * clears those ids, and Dispose removes the handlers again. Json turns the XML that SaveProfile
 * writes into the JSON shape that PlayerProfile.ReadData parses, so a full backup and restore can
 * be compared.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The store, backup and restore jobs and the saved-progress rules they rest on.</summary>
public class StoreAndProfileTests : GameTest, System.IDisposable
{
    static string completed, failed;
    /// <summary>
    /// The handlers are static readonly fields so that Dispose removes the same delegate instances
    /// that Store() added. A new lambda would not match them in -=.
    /// </summary>
    static readonly IapManager.PurchaseEvent onDone = id => completed = id, onFail = id => failed = id;

    public StoreAndProfileTests()
    {
        completed = failed = null;
    }

    // The store's events are static: no listener is left behind for other tests.
    public void Dispose()
    {
        IapManager._OnCompletePayment -= onDone;
        IapManager.__OnFailPayment -= onFail;
    }

    /// <summary>The IapManager of the store scene, started and listened to as the store buttons do.</summary>
    static IapManager Store()
    {
        IapManager iap = Build<IapManager>(null);
        // The manager is stepped once before the handlers are added, so it has started before any
        // purchase is made.
        Host.Step();
        IapManager._OnCompletePayment += onDone;
        IapManager.__OnFailPayment += onFail;
        return iap;
    }

    /// <summary>The XML SaveProfile writes, as the server hands it back: lists become arrays of their items.</summary>
    static JsonNode Json(XElement e)
    {
        // A leaf element becomes a string value, so numbers come back as strings. Example:
        // <list><item><index>1</index></item><item><index>2</index></item></list> becomes
        // {"item":[{"index":"1"},{"index":"2"}]}. This also applies to a list of one item, because
        // a single child that has elements also passes the check.
        var kids = e.Elements().ToList();
        if (kids.Count == 0) return JsonValue.Create(e.Value);
        if (kids[0].HasElements && kids.All(k => k.Name == kids[0].Name))
            return new JsonObject { [kids[0].Name.LocalName] = new JsonArray(kids.Select(Json).ToArray()) };
        var o = new JsonObject();
        // Children with mixed names become plain object members, one for each element name.
        foreach (XElement k in kids) o[k.Name.LocalName] = Json(k);
        return o;
    }

    [Fact]
    public void StoreDeclinesAnUnpaidPurchaseAndGrantsAPaidOne()
    {
        IapManager iap = Store();
        Assert.Equal("$4.99", iap.GetProductLocalizePrice("gems_600"));
        Assert.True(iap.CanBuy("baney_pack_saleoff2"));
        Assert.False(iap.CanBuy("gems_1"));

        iap.PurchaseProduct("gems_600");
        // An unpaid purchase raises only the failure event and grants no crystals.
        Assert.Equal("gems_600", failed);
        Assert.Null(completed);
        Assert.Equal(0, Constant.GetTotalCrystal());

        StandardPurchasingModule.PayNextPurchase();
        iap.PurchaseProduct("gems_600");
        Assert.Equal("gems_600", completed);
        // Once paid, gems_600 adds exactly 600 crystals to a total that started at 0.
        Assert.Equal(600, Constant.GetTotalCrystal());

        StandardPurchasingModule.PayNextPurchase();
        iap.PurchaseProduct("baney_pack_saleoff1");
        Assert.Equal("baney_pack_saleoff1", completed);
        Assert.True(ObscuredPrefs.GetBool("baney_pack", false));
        // A paid sale pack sets the "baney_pack" flag and unlocks the BATMAN hero and the THUNDER
        // gun.
        Assert.False(PlayerData.IsLock(PlayerData.TYPE.BATMAN));
        Assert.False(GunData.IsLock(GunData.TYPE.THUNDER));

        Assert.Contains("Not supported on this platform", Logged(iap.RestorePurchases));
    }

    [Fact]
    public void StoreButtonsShowPriceAndTurnActiveOrBoughtAfterTheirPayment()
    {
        Store();
        Text Label() { return Part<Text>(); }
        BtVip vip = Build<BtVip>(b => { b.IDvatpham = "vip"; b.giaText = Label(); });
        BtPack pack = Build<BtPack>(b =>
        {
            b.IDvatpham = "axel_pack";
            b.giaText = Label();
            b.buttonBuy = Part<Image>();
            b.buttonImage = new[] { new Sprite("buy", new Rect()), new Sprite("bought", new Rect()) };
            b.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        });
        Host.Step();
        Assert.Equal("$9.99", vip.giaText.text);
        Assert.Equal("$4.99", pack.giaText.text);
        // After one step, each button shows its localized price, and the pack's CanvasGroup alpha
        // is raised from 0 to 1.
        Assert.Equal(1f, pack.GetComponent<CanvasGroup>().alpha);

        vip.OnClickMua(); // declined: nothing changes
        Assert.Equal("vip", failed);
        Assert.Equal("$9.99", vip.giaText.text);

        StandardPurchasingModule.PayNextPurchase();
        vip.OnClickMua();
        Assert.Equal("<color=\"green\">Active</color>", vip.giaText.text);
        // Paying for vip changes only the vip label. The pack still shows its price.
        Assert.Equal("$4.99", pack.giaText.text);

        StandardPurchasingModule.PayNextPurchase();
        pack.OnClickMua();
        Assert.Equal("<color=\"green\">Bought</color>", pack.giaText.text);
        // The bought pack switches to the second sprite in buttonImage and unlocks KAMEN.
        Assert.Equal("bought", pack.buttonBuy.sprite.name);
        Assert.False(PlayerData.IsLock(PlayerData.TYPE.KAMEN));
    }

    [Fact]
    public void BackUpPostsTheWholeProfileForAFacebookUserOnly()
    {
        GameServerStore store = StartServer();
        Build<NetWorkControl>(null);
        DeviceStatistics ds = Build<DeviceStatistics>(null);
        Host.Step();
        ds.BackUp();
        Host.Run(0.5f);
        // The store is locked because the server fills it from another thread. Before a Facebook
        // login, the test checks that no backup is filed under a blank id.
        lock (store) Assert.False(store.Backups.ContainsKey(""));

        SignIn("fb-backup", "Ann");
        Build<FacebookManager>(null).Login();
        ObscuredPrefs.SetInt("Coin", 4321);
        Constant.UnLockLevel(0, 2);
        ds.BackUp();
        // The backup arrives asynchronously, so RunUntil keeps stepping until the server has
        // stored it under the user's id.
        Assert.True(Host.RunUntil(() => { lock (store) return store.Backups.ContainsKey("fb-backup"); }));
        XElement xml;
        lock (store) xml = XDocument.Parse(store.Backups["fb-backup"]).Root;
        Assert.Equal("fb-backup", xml.Element("fbID").Value);
        Assert.Equal("4321", xml.Element("coin").Value);
        // Unlocking stage 2 of world 0 adds index "2" next to the "1" that a fresh save already
        // holds.
        Assert.Equal(new[] { "1", "2" }, xml.Element("listDoneStage").Elements().Select(s => s.Element("index").Value));
    }

    [Fact]
    public void ReadDataRestoresTheSavedProgressOnAClearedSave()
    {
        ObscuredPrefs.SetInt("Coin", 900);
        ObscuredPrefs.SetInt("Crystal", 45);
        Constant.UnLockLevel(0, 2);
        Constant.SetHighScore(0, 2, 7000);
        Constant.SaveTimeClear(95, 0, 2);
        Constant.SetLevelStars(0, 2, 3);
        Constant.SaveHighestCombo(12, 0, 2);
        PlayerData.UnLock(PlayerData.TYPE.PAUL);
        ObscuredPrefs.SetInt("UpgradeTime" + PlayerData.TYPE.PAUL, 2);
        PlayerData.SetIndex((int)PlayerData.TYPE.PAUL);
        GunData.Unlock(GunData.TYPE.BUG);
        GunData.SetIndex((int)GunData.TYPE.BUG);
        ObscuredPrefs.SetInt("AchiLevel" + ButtonAchievement.ACHIEVEMENT_TYPE.KILL, 1);
        Constant.SetTotalCoinAll(20000);
        Constant.SetTotalKill(150);
        Constant.SetTotalScore(8000);
        ObscuredPrefs.SetInt("loginDays", 4);
        ObscuredPrefs.SetInt("upgrade" + ItemAbility.ABILITY_TYPE.SHIELD, 3);
        ObscuredPrefs.SetInt("STAMINA", 5);
        // Every value set above is written once into the saved XML, and Host.Reset clears it
        // before the restore.
        string saved = new PlayerProfile().SaveProfile();

        Host.Reset();
        Assert.Equal(0, Constant.GetTotalCoin());
        PlayerProfile.ReadData(JSON.Parse(Json(XDocument.Parse(saved).Root).ToJsonString()));

        // Restoring and then saving again must give back the same XML, so no field is lost in the
        // round trip.
        Assert.Equal(saved, new PlayerProfile().SaveProfile());
        Assert.Equal(45, Constant.GetTotalCrystal());
        Assert.False(Constant.IsLockLevel(0, 2));
        Assert.Equal(3, Constant.GetLevelStars(0, 2));
        Assert.Equal(2, PlayerData.GetUpgradeTime(PlayerData.TYPE.PAUL));
        Assert.False(GunData.IsLock(GunData.TYPE.BUG));
        Assert.Equal(150, Constant.GetTotalKill());
        // The fallback of 8 shows that 5 came from the restore and not from the default.
        Assert.Equal(5, ObscuredPrefs.GetInt("STAMINA", 8));
    }

    [Fact]
    public void AFreshSaveHoldsStageOneOneTheStartingHeroAndNoGun()
    {
        string xml = new PlayerProfile().SaveProfile();
        XElement p = XDocument.Parse(xml.Replace("encoding=\"utf-16\"", "")).Root;
        Assert.Equal(new[] { "1" }, p.Element("listDoneStage").Elements().Select(s => s.Element("index").Value));
        Assert.Equal(new[] { "DEFAULT" }, p.Element("heros").Elements().Select(h => h.Element("type").Value));
        Assert.Empty(p.Element("guns").Elements());
        // MAX is checked as a gun type that stays locked in a fresh save.
        Assert.True(GunData.IsLock(GunData.TYPE.MAX));
    }

    [Fact]
    public void CoinsGainedRaiseTheLifetimeTotalAndSpendingDoesNot()
    {
        CoinManager coins = Build<CoinManager>(null);
        coins.TotalCoin += 500;
        coins.TotalCoin -= 200;
        CoinManager.AddGem(7);
        Assert.Equal(300, Constant.GetTotalCoin());
        // Gains add to the lifetime total and spending does not lower it: +500 and then -200
        // leaves 300 now and 500 lifetime.
        Assert.Equal(500, Constant.GetTotalCoinAll());
        Assert.Equal(7, coins.TotalCrystal);
    }

    [Fact]
    public void GunChargeStopsAtExactlyOneAndStartsFromTheUpgradeLevel()
    {
        ObscuredPrefs.SetInt("UpgradeTime" + GunData.TYPE.PLASMA, 3);
        GunData gun = new GunData(GunData.TYPE.PLASMA);
        Assert.Equal(3, gun.ultimateLevel);
        for (int i = 0; i < gun.chargeTime + 3; i++)
            gun.Progress += 1f / gun.chargeTime;
        Assert.Equal(1f, gun.Progress);
        gun.Progress = -0.5f;
        Assert.Equal(0f, gun.Progress);
    }

    [Fact]
    public void EveryHeroHasATopLevelPlusTheNextEntryTheUpgradePopupReads()
    {
        string[] known = { "", "BOOST COIN", "EXTRA HP", "DOUBLE DAMAGE", "SPEED UP", "EVADE ATTACK", "FLASH", "QUICK CHARGE", "ARMOR" };
        foreach (PlayerData.TYPE t in System.Enum.GetValues(typeof(PlayerData.TYPE)))
        {
            PlayerDataConstant hero = GameData.GetInstance().listChar[t.ToString()];
            // listLevel has one entry more than maxUpgrade, and the upgrade popup reads that extra
            // entry.
            Assert.Equal(hero.maxUpgrade + 1, hero.listLevel.Count);
            Assert.NotEqual(t.ToString(), Constant.GetHeroName(t));
            Assert.All(hero.listLevel, l => Assert.Contains(l.abilityType, known));
            Assert.InRange(hero.listLevel[hero.maxUpgrade - 1].health, 1, 6);
        }
        Assert.Equal("None", GameData.GetInstance().listChar["DEFAULT"].GetAbilityString(1));
        Assert.Equal(5, GameData.GetInstance().listWorld.Count);
        // Each of the five worlds has eight stages with a main mission.
        Assert.All(GameData.GetInstance().listWorld, w => Assert.Equal(8, w.listStage.Count(s => s.mainMission != null)));
    }

    [Fact]
    public void LocalizationGivesEnglishTextAndAnUnknownKeyItself()
    {
        // The English text holds a [VALUE] placeholder that the caller fills in. A key that is not
        // found is returned unchanged.
        Assert.Equal("Collect 30 stars", CustomLocalization.Get("achi_star").Replace("[VALUE]", "30"));
        Assert.Equal("no_such_key", CustomLocalization.Get("no_such_key"));
    }
}
