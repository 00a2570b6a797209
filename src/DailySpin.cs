/*
 * Runs the gacha spin screen. Start shuffles the nine gift buttons into a 3x3 grid. OnStartDraw
 * picks the prize up front with SelectGift, then the Draw coroutine hops a highlight across random
 * cells with growing delays before parking it on the chosen gift. OnShowResult fades the other
 * gifts, enlarges the winner, grants its reward through CoinManager or the static boost flags, and
 * reopens the back button two seconds later through EnableBack. canBack blocks leaving mid-spin,
 * and canBox makes OnBack also show the map's chest view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DailySpin : MonoBehaviour
{
    public static DailySpin daily = null;
    /// <summary>
    /// Set to true by OnShowResult for the matching prizes; nothing in this class resets them.
    /// </summary>
    public static bool COIN_BOOST = false, DAMAGE_BOOST = false;
    private BtGif[] buttonGifts;
    private BtGif selectedGift;
    private List<int> listIndex;
    public Transform selected;
    private Vector3 OriginalPos;
    private Quaternion OriginalRot;
    private bool isShakeRunning = false;
    public GameObject BtStart;
    public UILabel timeCount;
    public GameObject inGame;
    public Animator anim;
    public UILabel effectTxt;
    public TweenPosition content1, content2;
    private BtGif.GIFT_TYPE typeDraw;
    /// <summary>
    /// canBack is false from OnStartDraw until EnableBack runs; canBox, once set by a BOX prize,
    /// makes every later OnBack open the chest view.
    /// </summary>
    private bool canBack = true, canBox = false;
    void Start()
    {
        daily = this;
        buttonGifts = FindObjectsOfType<BtGif>();
        listIndex = new List<int>();
        // Draws without replacement from the nine grid slots so each button gets a distinct cell;
        // this expects at least nine BtGif objects in the scene.
        for (int i = 0; i < 9; i++)
        {
            listIndex.Add(i);
        }
        for (int i = 0; i < 9; i++)
        {
            int random = UnityEngine.Random.Range(0, listIndex.Count);
            buttonGifts[i].transform.localPosition = ConvertIndex(listIndex[random]);
            listIndex.RemoveAt(random);
        }
        // The shake coroutine offsets from this rest pose and restores it afterwards.
        OriginalPos = this.transform.position;
        OriginalRot = this.transform.rotation;
    }

    public void OnBack()
    {
        if (canBack)
        {
            this.gameObject.SetActive(false);
            inGame.SetActive(true);
            if (canBox) MapController.instance.chestView.SetActive(true);
        }
    }
    void OnEnable()
    {
        content1.ResetToBeginning();
        content1.PlayForward();
        content2.ResetToBeginning();
        content2.PlayForward();
    }
    void Update()
    {
        
    }
    public Vector3 ConvertIndex(int index)
    {
        Vector3 result = Vector3.zero;
        // Maps 0..8 to a 3x3 grid centred on the origin with 85-unit spacing: index 7 gives x = (1
        // - 1) * 85 = 0 and y = (2 - 1) * 85 = 85, and index 0 gives (-85, -85).
        result.y = (index / 3 - 1) * 85;
        result.x = (index % 3 - 1) * 85;
        return result;
    }
    public void OnStartDraw()
    {
        selected.gameObject.SetActive(true);
        DoShakeSmall();
        StartCoroutine(Draw());
        anim.Play("start");
        // The prize is fixed here, before the animation shows it, so Draw can move the highlight
        // onto selectedGift at the end.
        SelectGift();
        BtStart.SetActive(false);
        canBack = false;
        GoogleAnalyticsV3.instance.LogEvent("User Action", "Start spin", "bt", 0);
    }
    public void SelectGift()
    {
        // Picks a weighted band from 0..6999: below 3000 is COIN_SMALL, 3000-3499 is COIN_NORMAL,
        // 3500-3999 is COIN_BIG, then 1000-wide bands for GEM, GEM2 and GEM1. For example, rd 5400
        // gives GEM2.
        int rd = UnityEngine.Random.Range(0, 7000);
        if (rd < 3000)
        {
            typeDraw = BtGif.GIFT_TYPE.COIN_SMALL;
        }
        else if (rd < 3500)
        {
            typeDraw = BtGif.GIFT_TYPE.COIN_NORMAL;
        }
        else if (rd < 4000)
        {
            typeDraw = BtGif.GIFT_TYPE.COIN_BIG;
        }
        else if (rd < 5000)
        {
            typeDraw = BtGif.GIFT_TYPE.GEM;
        }
        else if (rd < 6000)
        {
            typeDraw = BtGif.GIFT_TYPE.GEM2;
        }
        else if (rd < 7000)
        {
            typeDraw = BtGif.GIFT_TYPE.GEM1;
        }
        else if (rd < 8000)
        {
            typeDraw = BtGif.GIFT_TYPE.BUFF_COIN;
        }
        else if (rd < 9000)
        {
            typeDraw = BtGif.GIFT_TYPE.BUFF_DAMAGE;
        }
        else
        {
            typeDraw = BtGif.GIFT_TYPE.BOX;
        }

        // Takes the first button whose type matches; if none matches, selectedGift keeps its
        // earlier value.
        for (int i = 0; i < buttonGifts.Length; i++)
        {
            if (buttonGifts[i]._type == typeDraw)
            {
                selectedGift = buttonGifts[i];
                break;
            }
        }
    }
    IEnumerator Draw()
    {
        float waitTime = 0;
		SoundManager.PlaySound ("gacha");
		// Starting previousIndex at 0 means the first hop never lands on cell 0; each later hop
		// differs from the one before it.
		int previousIndex = 0;
        while (true)
        {
            int index = 0;
            while (index == previousIndex)
            {
                index = UnityEngine.Random.Range(0, 9);
            }
            previousIndex = index;
            selected.transform.localPosition = ConvertIndex(index);
            yield return new WaitForSeconds(waitTime);
            // Each hop waits 0.01 s longer than the last, and the loop stops once the wait passes
            // 0.3, so the highlight makes about 31 hops over roughly 4.6 seconds.
            waitTime += 0.01f;
            if (waitTime > 0.3f)
                break;
        }
        anim.Play("done");
		SoundManager.StopSound ("gacha");
		SoundManager.PlaySound ("gachadone");
        // Reparenting with localPosition zero snaps the highlight onto the winning button, so it
        // follows that button when OnShowResult moves and scales it.
        selected.transform.parent = selectedGift.transform;
        selected.transform.localPosition = Vector3.zero;
        selected.GetComponent<TweenAlpha>().PlayForward();

        yield return new WaitForSeconds(2f);

        // Disabling the alpha tween and forcing white leaves the highlight fully visible after the
        // two-second blink.
        selected.GetComponent<TweenAlpha>().enabled = false;
        selected.GetComponent<UISprite>().color = Color.white;


        OnShowResult();
        StopAllCoroutines();
    }
    void OnShowResult()
    {
        for (int i = 0; i < buttonGifts.Length; i++)
        {
            if (buttonGifts[i] != selectedGift)
            {
                buttonGifts[i].GetComponent<TweenAlpha>().PlayForward();
            }
        }
        LeanTween.moveLocal(selectedGift.gameObject, new Vector3(0, 30, 0), 0.5f);
        LeanTween.scale(selectedGift.gameObject, new Vector3(2, 2, 1), 0.5f);
        effectTxt.gameObject.SetActive(true);
        switch (typeDraw)
        {
            case BtGif.GIFT_TYPE.COIN_SMALL:
                {
                    // Coin prizes scale with stars: COIN_SMALL with 10 total stars gives 500 + 10
                    // * 50 = 1,000, and "N0" adds group separators.
                    effectTxt.text = "Coins + " + (500 + MapController.instance.TotalStars * 50).ToString("N0");
                    CoinManager.instance.TotalCoin += (500 + MapController.instance.TotalStars * 50);
                }
                break;
            case BtGif.GIFT_TYPE.COIN_NORMAL:
                {
                    effectTxt.text = "Coins + " + (1000 + MapController.instance.TotalStars * 100).ToString("N0");
                    CoinManager.instance.TotalCoin += (1000 + MapController.instance.TotalStars * 100);
                }
                break;
            case BtGif.GIFT_TYPE.COIN_BIG:
                {
                    effectTxt.text = "Coins + " + (5000 + MapController.instance.TotalStars * 200).ToString("N0");
                    CoinManager.instance.TotalCoin += (5000 + MapController.instance.TotalStars * 200);
                }
                break;
            case BtGif.GIFT_TYPE.BUFF_COIN:
                {
                    effectTxt.text = "Boost 1.5 coin rate in 1 hours.";
                    COIN_BOOST = true;
                }
                break;
            case BtGif.GIFT_TYPE.BUFF_DAMAGE:
                {
                    effectTxt.text = "Boost 1.5 gun damage in 30 minutes.";
                    DAMAGE_BOOST = true;
                }
                break;
            case BtGif.GIFT_TYPE.EMPTY:
                {
                    effectTxt.text = "You're unlucky today.";
                }
                break;
            case BtGif.GIFT_TYPE.GEM:
                {
                    effectTxt.text = "Gem + 2.";
                    CoinManager.instance.TotalCrystal += 2;
                }
                break;
            case BtGif.GIFT_TYPE.GEM1:
                {
                    effectTxt.text = "Gem + 4.";
                    CoinManager.instance.TotalCrystal += 4;
                }
                break;
            case BtGif.GIFT_TYPE.GEM2:
                {
                    effectTxt.text = "Gem + 10.";
                    CoinManager.instance.TotalCrystal += 10;
                }
                break;
            case BtGif.GIFT_TYPE.BOX:
                {
                    canBox = true;
                    effectTxt.text = "Boost 1.5 coin rate in 6 hours.";
                }
                break;
        }
        // Back stays blocked for two more seconds while the result animates.
        Invoke("EnableBack", 2f);
        BtGacha.instance.ResetGacha();
        Constant.LogAnalytics("Menu Screen Action", "Touch gacha", "Select gacha", 0);
        Constant.LogFirebaseEvent("Get gacha gift");
    }
    private void EnableBack()
    {
        canBack = true;
    }
	private IEnumerator ProcessShake(float inten, float decay)
	{
		// A shake requested while one is running is dropped rather than stacked.
		if(isShakeRunning == false)
		{
			isShakeRunning = true;
			float currentShakeIntensity = inten;
			while(currentShakeIntensity > 0)
			{
				transform.position = OriginalPos + UnityEngine.Random.insideUnitSphere * currentShakeIntensity;
				currentShakeIntensity -= decay;
				yield return null;
			}
			isShakeRunning = false;
			transform.position = OriginalPos;
			transform.rotation = OriginalRot;
		}
	}
	public void DoShakeSmall()
	{
		OriginalPos = transform.position;
		OriginalRot = transform.rotation;
		// With intensity 0.005 and decay 0.01 the loop runs for one frame: 0.005 > 0 offsets the
		// pose once, then the intensity drops to -0.005 and the pose is restored.
		StartCoroutine(ProcessShake(0.005f,0.01f));
	}
}
