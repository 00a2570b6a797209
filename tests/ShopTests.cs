/*
 * Tests for the shop UI, run through a test host. The constructor resets the static tutorial flag
 * and builds a coin manager and a shop controller. Helper methods build hero cards, the hero popup
 * with its grid of stat blocks, and ability cards out of bare game objects. Each test first sets
 * saved player data or balances, then builds a tab, advances the host clock or clicks, and checks
 * texts, sprites and active flags. HeroTab and Ability step the host once after building, so any
 * data a test sets must come before those calls.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerData.TYPE;

/// <summary>The shop's jobs and the rules they rest on.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Each sprite is its own object, so Assert.Same can tell which one a stat block or icon shows:
    /// cur, up and empty are the three block states, and coin and gem are the popup currency icons.
    /// </summary>
    readonly Sprite cur = NamedSprite("cur"), up = NamedSprite("up"), empty = NamedSprite("empty"), coin = NamedSprite("coin"), gem = NamedSprite("gem");
    /// <summary>
    /// Tests set TotalCoin directly and read TotalCrystal after spending gems.
    /// </summary>
    readonly CoinManager coins;
    /// <summary>
    /// Made by Off; the close test expects this target view inactive 0.2 s after closing and active
    /// 0.4 s after.
    /// </summary>
    ShopController shop;
    /// <summary>
    /// Set by HeroTab, so these stay null in tests that don't call it.
    /// </summary>
    PopupCharacter popup;
    HeroView view;

    public ShopTests()
    {
        // The flag is static and keeps its value between tests, and the tutorial test sets it to
        // true, so each test starts from false.
        TalkDialogShop.tutUpgrade = false;
        coins = Build<CoinManager>(null);
        shop = Build<ShopController>(s => s.targetView = Off("gems"));
    }

    /// <summary>
    /// An 8x8 rect is enough because tests compare sprites by reference, not by size.
    /// </summary>
    static Sprite NamedSprite(string name) { return new Sprite(name, new Rect(0, 0, 8, 8)); }
    /// <summary>
    /// "N0" adds group separators for the current culture, so price checks don't hard-code a
    /// separator; under en-US, 1200 gives "1,200".
    /// </summary>
    static string Grouped(int n) { return n.ToString("N0"); }

    /// <summary>
    /// Builds every text field and button as a child of the card. The Image added under btSelected
    /// is its first child, which the ability test reads as the buy-button icon.
    /// </summary>
    static T Card<T>(string name) where T : ItemShop
    {
        var c = Part<T>(null, name);
        c.nameTxt = Part<Text>(c.gameObject);
        c.botText = Part<Text>(c.gameObject);
        c.unlockValue = Part<Text>(c.gameObject);
        c.btLock = Go("lock", c.gameObject);
        c.btSelect = Go("select", c.gameObject);
        c.btSelected = Go("selected", c.gameObject);
        c.selectEffect = Go("fx", c.gameObject);
        Part<Image>(c.btSelected);
        return c;
    }

    /// <summary>The shop's hero tab: cards (hidden until opened), scroll and the hero popup.</summary>
    void HeroTab(params PlayerData.TYPE[] types)
    {
        // The popup starts hidden; OnClickInfo shows it.
        var p = Off("popup").AddComponent<PopupCharacter>();
        p.nameTxt = Part<Text>(); p.ability = Part<Text>(); p.nextUpgrade = Part<Text>();
        p.price = Part<Text>(); p.priceUnlock = Part<Text>();
        // Coin comes first and gem second; the Storm unlock check expects the gem icon.
        p.currency = new[] { coin, gem };
        p.currencyIcon = Part<Image>(); p.currencyIconUnlock = Part<Image>();
        // Three stat rows of six blocks each; the upgrade test reads row 0 as health.
        p.grid = Gos(3);
        foreach (GameObject g in p.grid)
            foreach (GameObject b in Gos(6, g))
            {
                var block = b.AddComponent<BlockStat>();
                block.block = b.AddComponent<Image>();
                block.current = cur; block.upgrade = up; block.empty = empty;
            }
        p.btUpgrade = Go(); p.btUpgradeMax = Go(); p.btUpgradeDis = Go(); p.nextLevel = Go();
        p.btUnlock = Go(); p.btLockDis = Go();
        // Nine character slots, indexed by hero type cast to int.
        p.upgradeArrow = Gos(3); p.characters = Gos(9);
        p.eff = Part<SkeletonAnimation>();
        popup = p;
        view = Build<HeroView>(v =>
        {
            v.popupCharacter = p;
            v.scroll = Part<ScrollRect>();
            // Cards follow the order of the arguments, which the name check relies on.
            v.heroes = types.Select(t =>
            {
                var c = Card<ItemHero>(t.ToString());
                c.playerType = t;
                // Cards start hidden so the view can reveal them over time: at 0.35 s the first
                // shows but the third doesn't, and by 0.65 s all of them show.
                c.gameObject.SetActive(false);
                return c;
            }).ToArray();
        });
        // One step lets the view run its start logic, which selects the saved hero and fills the
        // cards.
        Host.Step();
    }

    /// <summary>
    /// First throws if the type wasn't passed to HeroTab.
    /// </summary>
    ItemHero Hero(PlayerData.TYPE t) { return view.heroes.First(h => h.playerType == t); }

    [Fact]
    public void HeroList_SelectsSavedHero_OpensCardsAndPopups()
    {
        PlayerData.UnLock(PAUL);
        PlayerData.SetIndex((int)PAUL);
        coins.TotalCoin = 1000;
        HeroTab(DEFAULT, PAUL, STORM);
        ItemHero rookie = Hero(DEFAULT), paul = Hero(PAUL), storm = Hero(STORM);

        Assert.True(paul.btSelected.activeSelf && paul.selectEffect.activeSelf);
        Assert.True(rookie.btSelect.activeSelf && !rookie.btSelected.activeSelf);
        // Shown names differ from enum names; DEFAULT shows as "Rookie".
        Assert.Equal(new[] { "Rookie", "Paul", "Storm Trooper" }, view.heroes.Select(h => h.nameTxt.text));
        Assert.Equal("Lv.1", paul.botText.text);
        Assert.True(storm.btLock.activeSelf && !storm.btSelect.activeSelf);
        // Storm is locked and costs 50, paid in gems as later checks show.
        Assert.Equal("50", storm.unlockValue.text);

        Host.Run(0.35f);
        Assert.True(rookie.gameObject.activeSelf);
        Assert.False(storm.gameObject.activeSelf);
        Host.Run(0.3f);
        Assert.True(view.heroes.All(h => h.gameObject.activeSelf));

        paul.OnClickInfo();
        Assert.True(popup.gameObject.activeSelf);
        // Opening the popup records it as the shop's popupView.
        Assert.Same(popup.gameObject, shop.popupView);
        Assert.Equal("Paul", popup.nameTxt.text);
        Assert.True(popup.characters[(int)PAUL].activeSelf && popup.btUpgrade.activeSelf && !popup.btUnlock.activeSelf);
        Assert.Equal(Grouped(600), popup.price.text);
        // The ability type is changed only for the second click and restored right after it. The
        // text has already been drawn by then, and the shared game data is not left changed.
        PlayerLevelData lv = GameData.GetInstance().listChar["PAUL"].listLevel[0];
        string had = lv.abilityType;
        lv.abilityType = "TIME CONTROL";
        paul.OnClickInfo();
        lv.abilityType = had;
        Assert.Equal("TIME CONTROL lv.1: Slows time for " + lv.abilityRate + "s", popup.nextUpgrade.text);

        storm.OnClickInfo();
        Assert.Equal("Storm Trooper", popup.nameTxt.text);
        // The disabled lock shows because no gems were given here and 0 < 50.
        Assert.True(popup.btUnlock.activeSelf && !popup.btUpgrade.activeSelf && popup.btLockDis.activeSelf);
        Assert.Equal("50", popup.priceUnlock.text);
        Assert.Same(gem, popup.currencyIconUnlock.sprite);
    }

    [Fact]
    public void HeroView_Close_HidesCards_ThenShopShowsTarget()
    {
        HeroTab(DEFAULT, PAUL);
        Host.Run(0.6f);
        // Close hides the cards at once; the shop's target view appears between 0.2 and 0.4 s
        // later.
        view.Close();
        Assert.False(Hero(DEFAULT).gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(shop.targetView.activeSelf);
        Host.Run(0.2f);
        Assert.True(shop.targetView.activeSelf);
    }

    [Fact]
    public void Upgrade_TakesCoins_SavesLevel_RedrawsCardAndBlocks()
    {
        PlayerData.UnLock(PAUL);
        coins.TotalCoin = 1000;
        HeroTab(DEFAULT, PAUL);
        Hero(PAUL).OnClickInfo();
        // The upgrade arrows appear only after an upgrade.
        Assert.False(popup.upgradeArrow[0].activeSelf);

        popup.OnUpgrade();
        // 1000 − 600 leaves 400 coins.
        Assert.Equal(400, coins.TotalCoin);
        Assert.Equal(1, PlayerData.GetUpgradeTime(PAUL));
        Assert.Equal("Lv.2", Hero(PAUL).botText.text);
        Assert.Equal(Grouped(1200), popup.price.text);
        // The upgrade button shows as disabled because 400 < 1200.
        Assert.True(popup.btUpgradeDis.activeSelf);
        // Health 2 now, 3 after the next upgrade.
        var health = Enumerable.Range(0, 6).Select(i => popup.grid[0].transform.GetChild(i).GetComponent<BlockStat>().block.sprite);
        // Two current blocks, one upgrade block and three empty ones out of six.
        Assert.Equal(new[] { cur, cur, up, empty, empty, empty }, health);
        Assert.True(popup.upgradeArrow[0].activeSelf);
    }

    [Fact]
    public void Unlock_WithGems_UnlocksAndSelectsHero()
    {
        // 60 gems pay the 50 unlock and leave 10.
        CoinManager.AddGem(60);
        HeroTab(DEFAULT, STORM);
        ItemHero storm = Hero(STORM);
        storm.OnClickInfo();
        // There are enough gems, so the disabled lock stays hidden.
        Assert.False(popup.btLockDis.activeSelf);

        popup.OnUnlock();
        Assert.Equal(10, coins.TotalCrystal);
        Assert.False(PlayerData.IsLock(STORM));
        // A successful unlock closes the popup, selects the hero and redraws both cards.
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal((int)STORM, PlayerData.GetIndex());
        Assert.True(storm.btSelected.activeSelf && !storm.btLock.activeSelf);
        Assert.Equal("Lv.1", storm.botText.text);
        Assert.True(Hero(DEFAULT).btSelect.activeSelf && !Hero(DEFAULT).btSelected.activeSelf);
    }

    [Fact]
    public void TooPoor_NeitherUpgradesNorUnlocks()
    {
        PlayerData.UnLock(PAUL);
        // 100 coins are less than the 600 upgrade, and 10 gems are less than the 50 unlock.
        coins.TotalCoin = 100;
        CoinManager.AddGem(10);
        HeroTab(DEFAULT, PAUL, STORM);

        Hero(PAUL).OnClickInfo();
        Assert.True(popup.btUpgradeDis.activeSelf);
        popup.OnUpgrade();
        Assert.Equal(100, coins.TotalCoin);
        Assert.Equal(0, PlayerData.GetUpgradeTime(PAUL));

        Hero(STORM).OnClickInfo();
        popup.OnUnlock();
        Assert.Equal(10, coins.TotalCrystal);
        // A refused unlock leaves the popup open.
        Assert.True(PlayerData.IsLock(STORM) && popup.gameObject.activeSelf);
        Assert.True(Hero(STORM).btLock.activeSelf);
    }

    [Fact]
    public void Tutorial_UpgradesPaulFree_AndMovesToStep25()
    {
        PlayerData.UnLock(PAUL);
        TalkDialogShop.tutUpgrade = true;
        // 26 steps so that index 25 exists.
        var tut = Build<TalkDialogShop>(t => { t.isPlaying = true; t.steps = Gos(26); });
        HeroTab(DEFAULT, PAUL);
        Hero(PAUL).OnClickInfo();
        // During the tutorial the upgrade price shows as 0.
        Assert.Equal("0", popup.price.text);

        // Back is ignored during the tutorial upgrade, so the popup stays open.
        popup.OnBack();
        Assert.True(popup.gameObject.activeSelf);
        popup.OnUpgrade();
        Assert.Equal(1, PlayerData.GetUpgradeTime(PAUL));
        // Coins are never set in this test, so staying at 0 shows the upgrade was free.
        Assert.Equal(0, coins.TotalCoin);
        Assert.True(tut.steps[25].activeSelf && !tut.steps[0].activeSelf);
    }

    [Fact]
    public void ItemHero_SelectSavesOwnedHeroOnly()
    {
        PlayerData.UnLock(PAUL);
        HeroTab(DEFAULT, PAUL, STORM);
        // Storm is locked, so selecting it leaves the index at its initial 0.
        Hero(STORM).OnClickSelect();
        Assert.Equal(0, PlayerData.GetIndex());
        Hero(PAUL).OnClickSelect();
        Assert.Equal((int)PAUL, PlayerData.GetIndex());
        Assert.True(Hero(PAUL).btSelected.activeSelf && !Hero(DEFAULT).btSelected.activeSelf && Hero(DEFAULT).btSelect.activeSelf);
    }

    [Fact]
    public void HeroToggles_ShowDetail_SaveOnlyUnlockedHero()
    {
        PlayerData.UnLock(IRON);
        PlayerData.SetIndex((int)IRON);
        // Written straight into prefs under the UpgradeTime key for IRON; the toggle then shows
        // "Upgrade: 2".
        ObscuredPrefs.SetInt("UpgradeTime" + IRON, 2);
        var detail = Build<HeroDetail>(d => { d.nameTxt = Part<UILabel>(); d.healthTxt = Part<UILabel>(); d.speedTxt = Part<UILabel>(); d.fireRateTxt = Part<UILabel>(); });
        // Local helper that builds one toggle per hero type.
        BtHero Toggle(PlayerData.TYPE t) => Build<BtHero>(b => { b.type = t; b.nametxt = Part<UILabel>(); b.upgrade = Part<UILabel>(); b.toggle = Part<UIToggle>(); });
        BtHero iron = Toggle(IRON), storm = Toggle(STORM);
        // One step runs the toggles' start logic, which checks the saved hero and fills the detail
        // panel.
        Host.Step();

        Assert.True(iron.toggle.value && !storm.toggle.value);
        Assert.Equal("Iron boy", iron.nametxt.text);
        Assert.Equal("Upgrade: 2", iron.upgrade.text);
        // IRON's stats at upgrade 2. Floats go through ToString so the decimal mark matches the
        // culture.
        Assert.Equal(new[] { "Iron Boy", "3", 2.8f.ToString(), 0.21f.ToString() },
            new[] { detail.nameTxt.text, detail.healthTxt.text, detail.speedTxt.text, detail.fireRateTxt.text });
        // Locked heroes show this label in red.
        Assert.Equal("Not Avaiable", storm.upgrade.text);
        Assert.Equal(Color.red, storm.upgrade.color);

        // Turning on a locked hero's toggle shows its detail but keeps IRON as the saved hero.
        storm.toggle.Set(true);
        storm.OnValueChange();
        Assert.Equal("Storm Trooper", detail.nameTxt.text);
        Assert.Equal((int)IRON, PlayerData.GetIndex());
    }

    /// <summary>
    /// Adds on/off sprites and a price background to a card, then steps once so its start logic
    /// draws it.
    /// </summary>
    ItemAbility Ability(ItemAbility.ABILITY_TYPE type)
    {
        var a = Card<ItemAbility>(type.ToString());
        a.abilityType = type;
        a.bgbuy = Go();
        a.btEnable = NamedSprite("on");
        a.btDisable = NamedSprite("off");
        Host.Step();
        return a;
    }

    [Fact]
    public void Ability_BuysWithEnoughCoins_RefusedWithout_InfoOpensDetail()
    {
        // 3000 coins cover the 2000 first level but not the 5000 next one.
        coins.TotalCoin = 3000;
        var av = Build<AbilityView>(v => { v.detail = Off("detail"); v.nameTxt = Part<Text>(); v.levelTxt = Part<Text>(); });
        var luck = Ability(ItemAbility.ABILITY_TYPE.LUCK);
        Image buy = luck.btSelected.transform.GetChild(0).GetComponent<Image>();
        Assert.Equal("Luck", luck.nameTxt.text);
        Assert.Equal(Grouped(2000), luck.unlockValue.text);
        Assert.Same(luck.btEnable, buy.sprite);
        Assert.Equal("Not activated", luck.botText.text);

        luck.OnClickBuy();
        // 3000 − 2000 leaves 1000.
        Assert.Equal(1000, coins.TotalCoin);
        Assert.Equal(1, ItemAbility.GetUpgradeTime(ItemAbility.ABILITY_TYPE.LUCK));
        Assert.Equal("Luck\nLv.1", luck.nameTxt.text);
        Assert.Equal(Grouped(5000), luck.unlockValue.text);
        Assert.Same(luck.btDisable, buy.sprite);
        Assert.Equal("Activated", luck.botText.text);

        // Refused because 1000 < 5000; neither coins nor level change.
        luck.OnClickBuy();
        Assert.Equal(1000, coins.TotalCoin);
        Assert.Equal(1, ItemAbility.GetUpgradeTime(ItemAbility.ABILITY_TYPE.LUCK));

        luck.OnClickInfo();
        Assert.True(av.detail.activeSelf);
        // Ability info also registers its detail as the shop's popupView.
        Assert.Same(av.detail, shop.popupView);
        Assert.Equal(new[] { "Luck", "Lv.1" }, new[] { av.nameTxt.text, av.levelTxt.text });
    }

    [Fact]
    public void Ability_AtTopLevel_HidesPrice_AndBuysNothing()
    {
        coins.TotalCoin = 100000;
        // Level 5 is preset under the "upgrade" key; the card then hides its price background and
        // buys nothing.
        ObscuredPrefs.SetInt("upgrade" + ItemAbility.ABILITY_TYPE.SHIELD, 5);
        var shield = Ability(ItemAbility.ABILITY_TYPE.SHIELD);
        Assert.False(shield.bgbuy.activeSelf);
        shield.OnClickBuy();
        Assert.Equal(100000, coins.TotalCoin);
        Assert.Equal(5, ItemAbility.GetUpgradeTime(ItemAbility.ABILITY_TYPE.SHIELD));
    }
}
