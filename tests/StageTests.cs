/*
 * Runs the stage's gameplay components inside a stage started by Stage(), where a GameManager and
 * a player tagged "Player" are built and stepped one frame. Helpers make inactive prefab
 * templates, named MyPool pools, tagged trigger colliders and wired-up UI parts. Tests call Unity
 * messages such as OnTriggerEnter2D through SendMessage, move time with Host.Step or Host.Run, and
 * then check state. Live counts what is spawned in a pool. Tests that need players, bullets or
 * enemies call Stage() first, because their assertions read the player and GameManager.instance.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The stage's jobs: a started GameManager, the player, pools, enemies and effects.</summary>
public class StageTests : GameTest
{
    /// <summary>
    /// IsDailyQuest is static, so it is cleared for each test. The last Rules test sets it to true,
    /// and without this reset that value could change which hero level later tests see.
    /// </summary>
    public StageTests() { GameManager.IsDailyQuest = false; }

    static GameObject Prefab(string name, params Type[] types)
    {
        var go = new GameObject(name);
        // The template is made inactive before its components are added, so Unity does not run
        // their Awake while the template is still being set up. Only the pool's copies come to
        // life.
        go.SetActive(false);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    static MyPool Pool(string name, params GameObject[] prefabs)
    {
        // poolName is the key that later MyPool.SpawnObj calls use, such as "BOMB" or "Enemy". The
        // prefab names are the second key inside that pool.
        return Build<MyPool>(p => { p.poolName = name; p.prefabs = prefabs; }, null, name);
    }

    static Transform[] Live(MyPool pool, string name)
    {
        // GetComponentsInChildren leaves out inactive objects by default. Despawned instances are
        // therefore not counted, so the result is the number of copies of that name that are live
        // right now.
        return pool.GetComponentsInChildren<Transform>().Where(t => t.name == name).ToArray();
    }

    static Collider2D Col(string tag)
    {
        var c = Part<BoxCollider2D>(null, tag);
        // The scripts under test react to the tag, so Col("left") acts as a left wall for bullets
        // and walkers.
        c.gameObject.tag = tag;
        return c;
    }

    /// <summary>A started stage with the player (the saved hero) tagged "Player".</summary>
    static PlayerController Stage()
    {
        // The GameManager is built before the player and before the single Host.Step, so both have
        // started when the test gets the player back. The player's BoxCollider2D is the collider
        // that pickups and spikes are triggered with.
        Build<GameManager>(null);
        var p = Build<PlayerController>(null, null, "Player");
        p.gameObject.tag = "Player";
        p.gameObject.AddComponent<BoxCollider2D>();
        Host.Step();
        return p;
    }

    static BtSpecial Special()
    {
        return Build<BtSpecial>(b =>
        {
            b.gunImage = Part<UI2DSprite>(b.gameObject).gameObject;
            b.lockImage = Go("lock", b.gameObject);
            b.effect = Go("effect", b.gameObject);
            b.effect.SetActive(false);
            b.progress = Part<UISprite>(b.gameObject);
            // Five gun sprites named gun0 to gun4. The chooser test expects "gun2" after it picks
            // PLASMA.
            b.gunSpr = Enumerable.Range(0, 5).Select(i => new Sprite("gun" + i, new Rect(0, 0, 10, 10))).ToArray();
        });
    }

    [Fact]
    public void KillsChargeTheGun_PressSpendsIt_ThenChargingRestarts()
    {
        var p = Stage();
        p.InitGunData(GunData.TYPE.ROCKET);
        var bt = Special();
        Assert.True(bt.gunImage.activeSelf);
        int kills = 0;
        // The cap of 40 keeps the loop finite if charging never finishes. The effect turns on at
        // 20 kills, so each kill adds 1/20 = 0.05, which matches the single kill at the end.
        while (!bt.effect.activeSelf && kills < 40) { bt.AddKill(); kills++; }
        Assert.Equal(20, kills);
        Assert.Equal(Color.white, bt.gunImage.GetComponent<UI2DSprite>().color);
        // ROCKET's special lasts 6 s. After Host.Run(3f) the progress bar is about 3/6 = 0.5.
        // After a further 3.1 s, which is 6.1 s in total, the special has ended and the gun's
        // Progress is back to 0.
        Assert.Equal(6f, p.TimeSpecial);
        bt.OnPressBt();
        Assert.True(p.IsSpecial);
        Assert.False(bt.effect.activeSelf);
        Host.Run(3f);
        Assert.InRange(bt.progress.fillAmount, 0.48f, 0.52f);
        Host.Run(3.1f);
        Assert.False(p.IsSpecial);
        Assert.Equal(0f, p.GunData.Progress);
        bt.AddKill();
        Assert.Equal(0.05f, bt.progress.fillAmount, 4);
    }

    ChoseWeapon Chooser(BtSpecial bt)
    {
        // The grid holds ten gun slots, g0 to g9. The test checks how the chooser hides and places
        // them.
        var grid = Part<UIGrid>();
        return Build<ChoseWeapon>(c =>
        {
            c.bt = bt;
            c.grid = grid;
            c.guns = Enumerable.Range(0, 10).Select(i => Go("g" + i, grid.gameObject)).ToArray();
        });
    }

    [Fact]
    public void ChooserClosesWithOneGun_AndGivesTheChosenOfTwo()
    {
        var p = Stage();
        GunData.Unlock(GunData.TYPE.ROCKET);
        var bt = Special();
        var one = Chooser(bt);
        // With one gun unlocked, the chooser closes itself on its first frame. No gun is given and
        // the lock image stays on.
        Host.Step();
        Assert.False(one.gameObject.activeSelf);
        Assert.Null(p.GunData);
        Assert.True(bt.lockImage.activeSelf);

        GunData.Unlock(GunData.TYPE.PLASMA);
        var two = Chooser(bt);
        Host.Step();
        Assert.True(two.gameObject.activeSelf);
        // With two guns unlocked, slot 1 is hidden and slot 2 sits at y = -200 in the grid.
        // OnSelectWeapon3 then gives PLASMA and closes the chooser.
        Assert.False(two.guns[1].activeSelf);
        Assert.Equal(-200f, two.guns[2].transform.localPosition.y);
        two.OnSelectWeapon3();
        Assert.Equal(GunData.TYPE.PLASMA, p.GunData.type);
        Assert.Equal("gun2", bt.gunImage.GetComponent<UI2DSprite>().sprite2D.name);
        Assert.False(bt.lockImage.activeSelf);
        Assert.False(two.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(PlayerData.TYPE.DEFAULT, 2f)]
    [InlineData(PlayerData.TYPE.KAMEN, 1.8f)]
    public void DashCoolsDown_ShorterForAFlashHero(PlayerData.TYPE hero, float cooldown)
    {
        PlayerData.SetIndex((int)hero);
        var p = Stage();
        p.transform.position = new Vector3(1.5f, -2f, 0f);
        var cam = Part<Camera>(null, "cam");
        cam.gameObject.tag = "MainCamera";
        UICamera.currentCamera = cam;
        var d = Build<Dash>(x => { x.progress = Part<UISprite>(); x.progress1 = Part<UISprite>(); x.view = Go("view"); });
        Host.Step();
        d.Active();
        Assert.True(d.view.activeSelf);
        // Cooldown trace for the default hero at 2 s: after 1 s both bars are near 0.5, and at 1.9
        // s the dash is still unavailable. At 2.05 s it is ready again, the view is hidden, and
        // the two bars have ended at 0 and 1. KAMEN does the same over 1.8 s.
        Host.Run(cooldown / 2);
        Assert.InRange(d.progress.fillAmount, 0.45f, 0.55f);
        Assert.InRange(d.progress1.fillAmount, 0.45f, 0.55f);
        // The dash view has moved to the player's x of 1.5.
        Assert.Equal(1.5f, d.transform.position.x, 3);
        Host.Run(cooldown / 2 - 0.1f);
        Assert.False(d.canDash);
        Host.Run(0.15f);
        Assert.True(d.canDash);
        Assert.False(d.view.activeSelf);
        Assert.Equal(0f, d.progress.fillAmount);
        Assert.Equal(1f, d.progress1.fillAmount);
    }

    [Fact]
    public void EachPickUpGivesItsPower_ExpiresAfter10s_NoHeartInEndless()
    {
        var p = Stage();
        var names = new[] { "PowerupBullet", "PowerupEnergy", "PowerupShield", "PowerupHealth" };
        var prefabs = names.Select((n, i) =>
        {
            var go = Prefab(n, typeof(Rigidbody2D), typeof(DropItem));
            // The cast gives each of the first four names the enum value at its position. The
            // names must therefore stay in the same order as DropItem.ITEM_TYPE.
            go.GetComponent<DropItem>().itemType = (DropItem.ITEM_TYPE)i;
            return go;
        }).Concat(new[] { "PickupExplodeYellow", "PickupExplodeBlue", "PickupExplodeGreen", "PickupExplodePurple", "healthEff", "Bubble" }.Select(n => Prefab(n)));
        var pool = Pool("Effect", prefabs.ToArray());
        var text = Build<PoolText>(t => t.textPrefab = Prefab("label", typeof(UILabel)).GetComponent<UILabel>());
        Collider2D player = p.GetComponent<Collider2D>();
        Func<DropItem.ITEM_TYPE, Transform> pick = type =>
        {
            Transform item = DropItem.SpawnItem(type, new Vector3(2f, 1f));
            Assert.True(item.gameObject.activeSelf);
            // Touching the player collects the item, which takes it out of play at once.
            item.gameObject.SendMessage("OnTriggerEnter2D", player);
            Assert.False(item.gameObject.activeSelf);
            return item;
        };
        Func<string> label = () => text.GetComponentsInChildren<UILabel>().Last().text;

        pick(DropItem.ITEM_TYPE.BULLET);
        Assert.True(p.BulletEffect);
        Assert.Equal("Mega fire!", label());
        Assert.Equal(new Color32(255, 227, 0, 255), (Color32)text.GetComponentsInChildren<UILabel>().Last().color);
        Assert.Single(Live(pool, "PickupExplodeYellow"));
        Assert.Single(Live(pool, "Bubble"));
        // Collecting the bullet pickup sets Time.timeScale to 0.3. After Host.Run(0.6f) it is back
        // to 1.
        Assert.Equal(0.3f, Time.timeScale, 3);
        Host.Run(0.6f);
        Assert.Equal(1f, Time.timeScale);

        pick(DropItem.ITEM_TYPE.ENERGY);
        Assert.True(p.EnergyEffect);
        Assert.Equal("Energy mode!", label());
        Host.Run(0.6f);
        pick(DropItem.ITEM_TYPE.SHIELD);
        Assert.True(p.IsShield);
        Assert.Single(Live(pool, "PickupExplodePurple"));
        int hearts = p.heart;
        pick(DropItem.ITEM_TYPE.HEALTH);
        Assert.Equal(hearts + 1, p.heart);
        Assert.Equal("Life up!", label());
        Assert.Single(Live(pool, "healthEff"));

        // An item nobody picks up is still active at 9.9 s and gone at 10.1 s.
        Transform left = DropItem.SpawnItem(DropItem.ITEM_TYPE.SHIELD, Vector3.zero);
        Host.Run(9.9f);
        Assert.True(left.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(left.gameObject.activeSelf);

        // In the "Endless" scene, SpawnItem returns null for a heart, so no heart can drop there.
        SceneManager.LoadScene("Endless");
        Assert.Null(DropItem.SpawnItem(DropItem.ITEM_TYPE.HEALTH, Vector3.zero));
    }

    static NormalEnemy Walker(Enemy.SIZE size)
    {
        var e = Build<NormalEnemy>(x => x.gameObject.AddComponent<BoxCollider2D>(), null, "enemy");
        e.gameObject.tag = "enemy";
        // Init with LEFT sets the walker's starting size and direction. The Rules test shows that
        // such a walker waits before it moves.
        e.Init(size, Enemy.DIRECTION.LEFT);
        return e;
    }

    [Fact]
    public void ReflexBulletBouncesUpToItsLimit()
    {
        var p = Stage();
        p.InitGunData(GunData.TYPE.ROCKET);
        var grenade = Prefab("Grenade", typeof(BulletReflex));
        grenade.GetComponent<BulletReflex>().effect = "Boom";
        grenade.GetComponent<BulletReflex>().sound = "";
        var pool = Pool("BOMB", grenade, Prefab("Boom"), Prefab("GrenadeFlexEff"));
        Transform b = MyPool.SpawnObj("BOMB", "Grenade", Vector3.zero, Quaternion.identity);
        Host.Step(0.1f);
        // After 0.1 s the fresh grenade has risen 1.5 units.
        Assert.Equal(1.5f, b.position.y, 3);
        Collider2D wall = Col("left");
        // Hitting a wall three times only bounces the grenade. The fourth hit ends it and spawns
        // one "Boom".
        for (int i = 0; i < 3; i++) b.gameObject.SendMessage("OnTriggerEnter2D", wall);
        Assert.True(b.gameObject.activeSelf);
        b.gameObject.SendMessage("OnTriggerEnter2D", wall);
        Assert.False(b.gameObject.activeSelf);
        Assert.Single(Live(pool, "Boom"));

        NormalEnemy e = Walker(Enemy.SIZE.BIG);
        // The finished grenade went back to the pool inactive, so the next spawn reuses the same
        // Transform.
        Assert.Same(b, MyPool.SpawnObj("BOMB", "Grenade", Vector3.zero, Quaternion.identity));
        for (int i = 0; i < 4; i++) b.gameObject.SendMessage("OnTriggerEnter2D", e.GetComponent<Collider2D>());
        Assert.True(b.gameObject.activeSelf);
        // Each of the four hits on the enemy spawns a GrenadeFlexEff bounce effect. The fifth hit
        // ends the grenade, and the test expects the big walker to be left with 15 hp.
        Assert.Equal(4, Live(pool, "GrenadeFlexEff").Length);
        b.gameObject.SendMessage("OnTriggerEnter2D", e.GetComponent<Collider2D>());
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(15f, e.hp);
    }

    [Fact]
    public void EnemyKilledByABulletCountsAKill_AndGoesBackToItsPool()
    {
        var p = Stage();
        p.InitGunData(GunData.TYPE.ROCKET);
        var bt = Special();
        var bullet = Prefab("Bullet", typeof(BugBullet));
        bullet.GetComponent<BugBullet>().effect = "";
        bullet.GetComponent<BugBullet>().sound = "";
        Pool("BUG", bullet);
        var blue = Prefab("SMALL_BLUE", typeof(NormalEnemy), typeof(BoxCollider2D));
        blue.tag = "enemy";
        Pool("Enemy", blue);
        Transform e = MyPool.SpawnObj("Enemy", "SMALL_BLUE", Vector3.zero, Quaternion.identity);
        e.GetComponent<Enemy>().Init(Enemy.SIZE.SMALL, Enemy.DIRECTION.LEFT);
        Transform b = MyPool.SpawnObj("BUG", "Bullet", Vector3.zero, Quaternion.identity);
        b.gameObject.SendMessage("OnTriggerEnter2D", e.GetComponent<Collider2D>());
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(1, Constant.GetTotalKill());
        // One kill from a BugBullet adds 1 to the total kill count and 0.05 to the special bar,
        // the same step as a BtSpecial.AddKill.
        Assert.Equal(0.05f, bt.progress.fillAmount, 4);
        Host.Run(1.1f);
        // The dead enemy stays active briefly and has left the scene 1.1 s later.
        Assert.False(e.gameObject.activeSelf);
    }

    [Fact]
    public void BugWalksTurns_AttackSpawnsTwo_DeathSpawnsTwo()
    {
        Stage();
        var enemies = Pool("Enemy", Prefab("SMALL_BLUE", typeof(NormalEnemy), typeof(Rigidbody2D)));
        var effects = Pool("Effect", Prefab("BugEff"), Prefab("RocksNormal", typeof(ParticleSystem), typeof(ParticleColor)));
        var bug = Build<BugEnemy>(b =>
        {
            b.gameObject.AddComponent<Animator>();
            b.anim = Part<Animator>(b.gameObject, "anim");
            b.anim.gameObject.AddComponent<MeshRenderer>();
            b.model = Go("model", b.gameObject).transform;
            b.attackPoint = Go("attack", b.gameObject).transform;
        });
        bug.Init(Enemy.SIZE.MEDIUM, Enemy.DIRECTION.LEFT);
        Assert.Equal(0, bug.anim.GetComponent<MeshRenderer>().sortingOrder);
        // After 1.5 s the bug's sorting order has gone from 0 to 3 and it has walked to about x =
        // -0.4.
        Host.Run(1.5f);
        Assert.Equal(3, bug.anim.GetComponent<MeshRenderer>().sortingOrder);
        Assert.InRange(bug.transform.position.x, -0.45f, -0.35f);
        bug.gameObject.SendMessage("OnTriggerEnter2D", Col("left"));
        Host.Run(0.5f);
        // After the left wall turns it, half a second of walking brings it back to about x = 0.
        Assert.InRange(bug.transform.position.x, -0.05f, 0.05f);
        Host.Run(6.5f);
        Transform[] kids = Live(enemies, "SMALL_BLUE");
        // The attack 6.5 s later spawns two small walkers moving in opposite directions, at
        // velocity x = -1 and +1.
        Assert.Equal(2, kids.Length);
        Assert.Equal(-1f, kids[0].GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(1f, kids[1].GetComponent<Rigidbody2D>().velocity.x);

        // A hit of 5 kills the bug. Its model is hidden, two more walkers are spawned (4 in all),
        // a BugEff and a coloured rock burst appear, and one kill is counted.
        bug.GetDamage(5f);
        Assert.False(bug.model.gameObject.activeSelf);
        Assert.Equal(4, Live(enemies, "SMALL_BLUE").Length);
        Assert.Equal(-1f, Live(enemies, "SMALL_BLUE")[2].GetComponent<NormalEnemy>().currentVelocity);
        Assert.Single(Live(effects, "BugEff"));
        Color rock = Live(effects, "RocksNormal")[0].GetComponent<ParticleSystem>().startColor;
        Assert.InRange(rock.b, 123 / 255f - 0.01f, 135 / 255f + 0.01f);
        Assert.Equal(1, Constant.GetTotalKill());
        Host.Run(1.1f);
        Assert.False(bug.gameObject.activeSelf);
    }

    CameraFollower Camera(PlayerController p)
    {
        return Build<CameraFollower>(c =>
        {
            // The camera's orthographic size is 3.6. The clamp in the follow test is worked out
            // from it.
            c.gameObject.AddComponent<Camera>().orthographicSize = 3.6f;
            c.playerCamera = Part<Camera>(null, "playerCam");
            c.playerCamera.gameObject.SetActive(false);
            c.effectScr = Part<Grayscale>();
            c.target = p.transform;
            c.smooth = 5f;
        });
    }

    [Fact]
    public void CameraFollowsWithinItsDeadZoneAndTheBackground()
    {
        var p = Stage();
        var cam = Camera(p);
        p.transform.position = new Vector3(0.9f, 0f);
        Host.Run(1f);
        // At x = 0.9 the player is still inside the dead zone, so the camera does not move.
        Assert.Equal(0f, cam.transform.position.x);
        p.transform.position = new Vector3(30f, 0f);
        Host.Run(5f);
        // Worked clamp: half the view width is 3.6 * 1280 / 720 = 6.4, and 8.32 - 6.4 = 1.92. The
        // camera stops at x = 1.92 on the right and at x = -1.92 on the left.
        Assert.Equal(8.32f - 3.6f * 1280 / 720, cam.transform.position.x, 3);
        p.transform.position = new Vector3(-30f, 0f);
        Host.Run(5f);
        Assert.Equal(-(8.32f - 3.6f * 1280 / 720), cam.transform.position.x, 3);
    }

    [Fact]
    public void LastHeartLost_GameOverZoomsGreysAndSlowsTime()
    {
        var p = Stage();
        var cam = Camera(p);
        Host.Step();
        var spike = Part<CheckDamage>();
        // A CheckDamage touching the player stops the stage at once and turns on the player
        // camera.
        spike.gameObject.SendMessage("OnTriggerEnter2D", p.GetComponent<Collider2D>());
        Assert.False(GameManager.instance.IsStart);
        Assert.True(cam.playerCamera.gameObject.activeSelf);
        // By 2.1 s the greyscale amount has reached 1, time runs at 0.2, and the view has zoomed
        // from 3.6 to about 2.1.
        Host.Run(2.1f);
        Assert.Equal(1f, cam.effectScr._EffectAmount, 2);
        Assert.Equal(0.2f, Time.timeScale, 2);
        Assert.InRange(cam.GetComponent<Camera>().orthographicSize, 2f, 2.2f);
    }

    [Fact]
    public void ChatBubbleShowsThenFades()
    {
        var chat = Build<ChatDialog>(c =>
        {
            c.textLb = Part<UILabel>(c.gameObject);
            c.gameObject.AddComponent<UI2DSprite>();
            var fade = c.gameObject.AddComponent<TweenAlpha>();
            fade.to = 0f;
            // The fade tween starts disabled, so the bubble stays opaque until ChatDialog starts
            // the tween itself.
            fade.enabled = false;
        });
        chat.gameObject.SetActive(false);
        chat.Active("Hello");
        Assert.True(chat.gameObject.activeSelf);
        Assert.Equal("Hello", chat.textLb.text);
        // The bubble has grown to full scale by 0.4 s. Its alpha is still 1 at 2.9 s and has
        // reached 0 by 4.1 s.
        Host.Run(0.4f);
        Assert.Equal(Vector3.one, chat.transform.localScale);
        Host.Run(2.5f);
        Assert.Equal(1f, chat.GetComponent<UI2DSprite>().alpha);
        Host.Run(1.2f);
        Assert.Equal(0f, chat.GetComponent<UI2DSprite>().alpha);
    }

    [Fact]
    public void ButtonAnimSoundAndTutorialArrows()
    {
        var anim = Build<ButtonAnim>(b => b.anim = Part<Animator>());
        anim.On_Press();
        Assert.True(anim.anim.GetCurrentAnimatorStateInfo(0).IsName("Highlighted"));
        anim.On_Click();
        Assert.True(anim.anim.GetCurrentAnimatorStateInfo(0).IsName("Pressed"));
        anim.OnUnPress();
        Assert.True(anim.anim.GetCurrentAnimatorStateInfo(0).IsName("normal1"));

        var click = Part<AudioSource>(null, "Click");
        click.clip = new AudioClip("Click");
        // The SoundManager's sound list is where ButtonSound's "Click" is found.
        Build<SoundManager>(s => s.sounds = new[] { click });
        Build<ButtonSound>(b => b.soundName = "Click").PlaySound();
        Assert.True(click.isPlaying);

        var tut = Build<BtTut>(b => { b.btLeft = Go("left"); b.btright = Go("right"); });
        tut.OnPress();
        Assert.False(tut.btLeft.activeSelf);
        Assert.False(tut.btright.activeSelf);
    }

    [Fact]
    public void EffectsTurnFadeSortLoopAndScale()
    {
        var ice = Part<IceEffect>();
        // The object is turned off and on again 20 times. Each time it comes on, the ice effect is
        // given a new rotation.
        var turns = Enumerable.Range(0, 20).Select(i => { ice.gameObject.SetActive(false); ice.gameObject.SetActive(true); return ice.transform.eulerAngles; }).ToArray();
        // The y angle only ever comes out as 0 or 180, which is a flip. The z angle differs
        // between activations.
        Assert.Equal(new[] { 0f, 180f }, turns.Select(e => Mathf.Round(e.y)).Distinct().OrderBy(y => y));
        Assert.True(turns.Select(e => Mathf.Round(e.z)).Distinct().Count() > 1);

        var light = Build<lightScript>(l => l.gameObject.AddComponent<Light>());
        Host.Step();
        Assert.InRange(light.GetComponent<Light>().intensity, 6f, 6.99f);
        // One frame is run at a time scale of zero to check that the light still exists after it.
        Time.timeScale = 0;
        Host.Step();
        Time.timeScale = 1;
        Assert.True(light != null);
        var order = Build<ChangeOrder>(c => c.render = c.gameObject.AddComponent<TrailRenderer>());
        var spark = Go("Spark");
        var loop = Build<loopScript>(l => { l.chosenEffect = spark; l.transform.position = new Vector3(3, 4); });
        var scale = Build<CheckScale>(c => c.gameObject.AddComponent<ParticleSystem>().startSize = 2f);
        Part<ParticleSystem>(scale.gameObject);
        Host.Step();
        Assert.Equal("Effect", order.render.sortingLayerName);
        // After one step, ChangeOrder has moved its trail to the "Effect" sorting layer and
        // cleared the trail once.
        Assert.Equal(1, ((TrailRenderer)order.render).clearCount);
        Assert.Equal(1f, scale.GetComponent<ParticleSystem>().startSize);
        // CheckScale has halved the start size of its own particle system and of its child: the
        // parent goes from 2 to 1 and the child ends at 0.5.
        Assert.Equal(0.5f, scale.transform.GetChild(0).GetComponent<ParticleSystem>().startSize);
        GameObject first = GameObject.Find("Spark(Clone)");
        // loopScript places its spawned Spark copy at its own position, (3, 4).
        Assert.Equal(new Vector3(3, 4), first.transform.position);
        Host.Run(0.5f);
        // The light object has been destroyed by 0.5 s. The first Spark copy is gone by 2.1 s.
        Assert.True(light == null);
        Host.Run(1.6f);
        Assert.True(first == null);
    }

    [Fact]
    public void Rules_HeroLevelData_ShieldTakesAHit_LastHeartStopsTheStage()
    {
        PlayerData.SetIndex((int)PlayerData.TYPE.CYBORG);
        ObscuredPrefs.SetInt("UpgradeTimeCYBORG", 2);
        var p = Stage();
        // A saved upgrade count of 2 gives level 3. At that level CYBORG starts with 4 hearts.
        Assert.Equal(3, p.Data.level);
        Assert.Equal(4, p.heart);
        p.IsShield = true;
        // While the shield is up, a hit removes only the shield and no heart.
        p.GetDamage();
        Assert.False(p.IsShield);
        Assert.Equal(4, p.heart);
        for (int i = 0; i < 4; i++) p.GetDamage();
        Assert.Equal(0, p.heart);
        Assert.False(GameManager.instance.IsStart);

        Host.Reset();
        GameManager.IsDailyQuest = true;
        ObscuredPrefs.SetInt("DailyHero", (int)PlayerData.TYPE.RAMBO);
        // In a daily quest, the DailyHero setting picks the hero, and the test expects it at level
        // 5 even though nothing was saved for that hero.
        Assert.Equal(5, Stage().Data.level);
    }

    [Fact]
    public void Rules_EnemyWaitsWalksTurns_DiesOnceAtItsHitPoints_StopsWithTheStage()
    {
        Stage();
        NormalEnemy e = Walker(Enemy.SIZE.MEDIUM);
        Host.Run(0.9f);
        // The walker waits at x = 0 until past 0.9 s. By 1.5 s it has moved to about x = -0.5.
        Assert.Equal(0f, e.transform.position.x);
        Host.Run(0.6f);
        Assert.InRange(e.transform.position.x, -0.55f, -0.45f);
        e.gameObject.SendMessage("OnTriggerEnter2D", Col("left"));
        Assert.Equal(1f, e.currentVelocity);
        e.GetDamage(4.5f);
        Assert.Equal(0, Constant.GetTotalKill());
        // 4.5 damage does not kill the medium walker, and 6.5 in total does. Its hit points are
        // therefore above 4.5 and at most 6.5, and the kill is counted once.
        e.GetDamage(1f);
        e.GetDamage(1f);
        Assert.Equal(1, Constant.GetTotalKill());

        NormalEnemy still = Walker(Enemy.SIZE.SMALL);
        still.ActiveMove();
        // Once IsStart is false, a walker that was told to move stays at x = 0.
        GameManager.instance.IsStart = false;
        Host.Run(1f);
        Assert.Equal(0f, still.transform.position.x);
    }
}
