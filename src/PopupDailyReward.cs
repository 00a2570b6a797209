/*
 * Runs a seven-day daily reward popup. Start reads the saved day index, saved day number and gun
 * and hero flags, decides whether a new day has begun and fills each ButtonDailyReward under grid.
 * OnClaim writes the day back and grants whatever selectedReward holds. Update refreshes a
 * countdown to the next reward about once a second. Active, Deactive and OnDisable keep
 * MapController.instance.listView in step with whether the popup is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopupDailyReward : MonoBehaviour
{
    public static PopupDailyReward instance;
    /// <summary>
    /// Place in the seven-day cycle, saved as dayReward.
    /// </summary>
    private int dayIndex;
    public Text countDownText;
    public GameObject btClaim;
    public GameObject btBack;
    public GameObject grid;
    public InterfaceAnimManager anim;
	[NonSerialized]
	public ButtonDailyReward selectedReward;
    /// <summary>
    /// Day number of the last claim, saved as globalDayReward.
    /// </summary>
    private int globalDay;
    private DateTime globalTime;
    private TimeSpan nextDay;
    /// <summary>
    /// Set once the gun and hero rewards are claimed; they change what the seventh slot offers.
    /// </summary>
    private bool getGun;
    private bool getHero;
    public GameObject packsView;
	/// <summary>
	/// Seconds gathered since the countdown text was last refreshed.
	/// </summary>
	private float elapsed = 0;

    // The date's day number, as "globalDayReward" saves it.
    private int GlobalDayNumber { get { return (globalTime - DateTime.MinValue).Days; } }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        dayIndex = ObscuredPrefs.GetInt("dayReward");
        globalDay = ObscuredPrefs.GetInt("globalDayReward");
        getGun = ObscuredPrefs.GetBool("getGun");
        getHero = ObscuredPrefs.GetBool("getHero");

        // Before the first map tutorial is done the popup hides itself without setting up the
        // grid.
        if (ObscuredPrefs.GetInt("MapTut1") == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        
        if (DeviceStatistics.currentTime != String.Empty)
        {
            globalTime = DeviceStatistics.instance.GetCurrentTime();

            // The saved day is the date's day number, so the same day of a later month is a new day.
            if (GlobalDayNumber != globalDay)
            {
                // Example: a saved 3 on a new day becomes 4, and a saved 7 wraps back to 1.
                dayIndex = dayIndex + 1;
                if (dayIndex == 8)
                {
                    dayIndex = 1;
                }

                btBack.SetActive(false);
                btClaim.SetActive(true);
            }
            else
            {
                // Already claimed today: the popup hides and the packs view shows instead.
                btBack.SetActive(true);
                btClaim.SetActive(false);
                gameObject.SetActive(false);
                packsView.SetActive(true);
            }

            for (int i = 0; i < grid.transform.childCount; i++)
            {
                if (GlobalDayNumber == globalDay)
                {
                    // On a claimed day the third argument is dayIndex + 1 and on a new day the
                    // advanced dayIndex, so a saved 3 passes 4 both times.
                    grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().Init(i + 1, (i + 1) == dayIndex, dayIndex + 1);
                }
                else
                {
                    grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().Init(i + 1, (i + 1) == dayIndex, dayIndex);
                }

                // Once the gun is claimed the seventh slot offers the hero, and once both are
                // claimed it offers gems.
                if (getGun && ((i + 1) == 7))
                {
                    if (getHero)
                    {
                        grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().InitGem();
                    }
                    else
                    {
                        grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().InitHero();
                    }
                }
            }

            // Time left until the next midnight, e.g. 18:30:00 gives 5:30:00.
            DateTime nextMidnight = globalTime.Subtract(new TimeSpan(globalTime.Hour, globalTime.Minute, globalTime.Second)).AddDays(1);
            nextDay = nextMidnight - globalTime;
        }else
        {
            // Without a time source the popup hides and the grid is built from the saved values
            // alone.
            btBack.SetActive(true);
            btClaim.SetActive(false);
            gameObject.SetActive(false);
            countDownText.text = "Need internet connection";
            packsView.SetActive(true);

            for (int i = 0; i < grid.transform.childCount; i++)
            {
                if (globalTime.Day == globalDay)
                {
                    grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().Init(i + 1, (i + 1) == dayIndex, dayIndex + 1);
                }
                else
                {
                    grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().Init(i + 1, (i + 1) == dayIndex, dayIndex);
                }

                if (getGun && ((i + 1) == 7))
                {
                    if (getHero)
                    {
                        grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().InitGem();
                    }
                    else
                    {
                        grid.transform.GetChild(i).GetComponent<ButtonDailyReward>().InitHero();
                    }
                }
            }
        }

        // A popup that hid itself above stays out of the view list.
        if (gameObject.activeSelf && !MapController.instance.listView.Contains(gameObject))
        {
            MapController.instance.listView.Add(gameObject);
        }
    }

    private void CountDown()
    {
		if (NetWorkControl.instance.internetConnection)
        {
            elapsed += Time.deltaTime;

            // Subtracting one second keeps the leftover fraction, so the refreshes do not drift.
            if(elapsed > 1f) {
                nextDay = DeviceStatistics.instance.GetNextDayTime();
                countDownText.text = CustomLocalization.Get("next_reward") + ": <color=\"#42d7f4\">" + nextDay.Hours.ToString("00") + ":" + nextDay.Minutes.ToString("00") + ":" + nextDay.Seconds.ToString("00") + "</color>";
                elapsed -= 1.0f;
            }
        }
    }

    public void OnClaim()
    {
        // Progress is saved before any reward is granted, so with no selectedReward the day still
        // counts as claimed.
        ObscuredPrefs.SetInt("dayReward", dayIndex);
        ObscuredPrefs.SetInt("globalDayReward", GlobalDayNumber);
        gameObject.SetActive(false);
        packsView.SetActive(true);
        btClaim.SetActive(false);
        btBack.SetActive(true);

        if (selectedReward != null)
        {
            switch (selectedReward.rewardType)
            {
                case ButtonDailyReward.REWARD_TYPE.COIN:
                    CoinManager.instance.TotalCoin += selectedReward.value;
                    EffectSpawn.instance.SpawnCoin(selectedReward.value, selectedReward.icon.transform.position, Vector3.zero);
                    break;
                case ButtonDailyReward.REWARD_TYPE.GEM:
                    CoinManager.instance.TotalCrystal += selectedReward.value;
                    EffectSpawn.instance.SpawnGem(selectedReward.value, selectedReward.icon.transform.position, Vector3.zero);
                    break;
                case ButtonDailyReward.REWARD_TYPE.GUN:
					// The gun and hero rewards also set their flags, which rebuild the seventh
					// slot on the next Start.
					GunData.Unlock (GunData.TYPE.BUG);
                    getGun = true;
                    ObscuredPrefs.SetBool("getGun", true);
                    break;
                case ButtonDailyReward.REWARD_TYPE.HERO:
                    PlayerData.UnLock(PlayerData.TYPE.RAMBO);
                    getHero = true;
                    ObscuredPrefs.SetBool("getHero", true);
                    break;
                case ButtonDailyReward.REWARD_TYPE.STAMINA:
                    StaminaBoard.instance.AddStamina(selectedReward.value);
                    EffectSpawn.instance.SpawnStamina(selectedReward.value, selectedReward.icon.transform.position, Vector3.zero);
                    break;
            }
        }

    }

    /// <summary>
    /// Hides the popup, drops it from the view list and shows the packs view.
    /// </summary>
    public void Deactive()
    {
        gameObject.SetActive(false);
        if (MapController.instance.listView.Contains(gameObject))
        {
            MapController.instance.listView.Remove(gameObject);
        }
        packsView.SetActive(true);
    }

    public void Active()
    {
        gameObject.SetActive(true);
        anim.forceAppear(true);
        if (!MapController.instance.listView.Contains(gameObject))
        {
            MapController.instance.listView.Add(gameObject);
        }
    }

    void OnDisable()
    {
        // Removing it here covers every way the popup is hidden, including the self-hiding in
        // Start.
        if (MapController.instance.listView.Contains(gameObject))
        {
            MapController.instance.listView.Remove(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        CountDown();
    }
}
