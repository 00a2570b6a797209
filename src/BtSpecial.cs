/*
 * Runs the special-weapon button. Kills charge the current gun's progress, and a full charge
 * lights the button and passes the gun's duration to the player controller. Pressing the button
 * starts the special state; the bar then shows the time left until the controller clears its
 * special flag, and charging restarts from zero. The static instance refers to the button that was
 * most recently awoken or enabled.
 */
using System;
using UnityEngine;

public class BtSpecial : MonoBehaviour
{
    private void Awake()
    {
        if (instance != null)
        {
            // When an instance already exists, the button refreshes from the current gun before it
            // takes over the static reference.
            Init();
            instance = this;
        }
        else
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        if (instance != null)
        {
            Init();
            instance = this;
        }
        else
        {
            instance = this;
        }
    }

    public void Init()
    {
        // Without a player controller, the gun data held before is kept.
        if (PlayerController.instance != null)
        {
            gunData = PlayerController.instance.GunData;
        }

        if(gunData != null)
        {
            lockImage.SetActive(false);
            gunImage.SetActive(true);
            // The gun sprite is chosen by the gun type's enum value and tinted grey until the
            // charge is full.
            gunImage.GetComponent<UI2DSprite>().sprite2D = gunSpr[(int)gunData.type];
            gunImage.GetComponent<UI2DSprite>().color = new Color32(100, 100, 100, 255);
            progress.gameObject.SetActive(true);
            progress.fillAmount = gunData.Progress; 
        }
        else
        {
            gunImage.SetActive(false);
            lockImage.SetActive(true);
            progress.gameObject.SetActive(false);
        }
    }

    public void AddKill()
    {
		if (STATE.CHARGING == state && gunData != null)
        {
            // In the tutorial each kill adds 0.2, so five kills fill the bar; elsewhere a kill
            // adds 1 / chargeTime, raised by the ability rate for QUICK CHARGE, so with chargeTime
            // 20 and rate 0.5 it adds 0.075.
            if(Application.loadedLevelName == "Tut")
            {
                gunData.Progress += 0.2f;
            }
            else
            {
                float rate = 1.0f;
                if (PlayerController.instance.Data.abilityType == "QUICK CHARGE")
                {
                    rate += PlayerController.instance.Data.abilityRate;
                }
                gunData.Progress += (1.0f / gunData.chargeTime) * rate;
            }
            progress.fillAmount = gunData.Progress;
            // On reaching a full charge, the player's special time is set to the gun's duration
            // and the button is lit.
            if(gunData.Progress == 1)
            {
                PlayerController.instance.TimeSpecial = gunData.duration;
                effect.SetActive(true);
                gunImage.GetComponent<UI2DSprite>().color = Color.white;

            }
        }
    }

    private void Update()
    {
        if(state == STATE.SPENDING)
        {
            if(PlayerController.instance.IsSpecial == true)
            {
                // While the player is special, the bar drains as remaining time over duration;
                // when the flag clears, state, bar and gun progress all reset for the next charge.
                progress.fillAmount = PlayerController.instance.TimeSpecial / gunData.duration;    
            }
            else
            {
                state = STATE.CHARGING;
                progress.fillAmount = 0.0f;
                gunData.Progress = 0.0f;
                isTouch = false;
            }
        }
    }

    public void OnPressBt()
    {
        if(Application.loadedLevelName == "Tut")
        {
            // The tutorial also needs its weapon step unlocked, and pressing resumes normal time
            // and hides the weapon hint.
            if (TutorialManager.instance.canUseWp == true && this.gunData != null && gunData.Progress >= 1)
            {
                PlayerController.instance.IsSpecial = true;
                isTouch = true;
                state = STATE.SPENDING;
                effect.SetActive(false);
                gunImage.GetComponent<UI2DSprite>().color = new Color32(100, 100, 100, 255);
                Time.timeScale = 1;
                TutorialManager.instance.specialTut.SetActive(false);
            }
        }
        else
            if (this.gunData != null && gunData.Progress >= 1)
        {
            PlayerController.instance.IsSpecial = true;
            isTouch = true;
            state = STATE.SPENDING;
            effect.SetActive(false);
            gunImage.GetComponent<UI2DSprite>().color = new Color32(100, 100, 100, 255);
        }
    }

    public bool CanPress()
    {
        return (gunData != null && gunData.Progress >= 1);
    }

    public void OnReleaseBt()
    {
    }

    public static BtSpecial instance;

    public GameObject gunImage;

    public GameObject lockImage;

    public GameObject effect;

    private GunData gunData;

    public UISprite progress;

    public Sprite[] gunSpr;

    private float specialTime;

    private bool isTouch;

    private BtSpecial.STATE state;

    private enum STATE
    {
        CHARGING,
        SPENDING
    }
}
