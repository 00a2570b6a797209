/*
 * Reward chest. The first tap plays the open animation and starts a 6.5 s sequence that pays coins
 * and reveals the prize. A tap after that closes and resets the chest. canOpen blocks repeated
 * opens during the sequence, and canClose is set only at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChestController : MonoBehaviour
{
	public Animator anim;
    public GameObject present;
    public UILabel value;
    public UISprite image;
    public UILabel hint;

    private bool canClose;

    public enum CHEST_TYPE
    {
        MISSION, ADS
    }

    public CHEST_TYPE chestType;

    private bool canOpen = true;
    void Start () {

    }

    public void OnClickOpen()
    {
        if (canOpen)
        {
            SoundManager.PlaySound("box");
            anim.Play("open");
            canOpen = false;
            StartCoroutine(OnOpenDone());
            hint.gameObject.SetActive(false);
        }

        // Checked after the open branch; canClose is still false on the opening tap, so one tap
        // never both opens and closes.
        if (canClose)
        {
            OnClose();
        }
    }

    // Puts the chest back as it was, so it opens again when shown again.
    public void OnClose()
    {
        anim.gameObject.SetActive(true);
		anim.Play("idle");
        present.SetActive(false);
        gameObject.SetActive(false);
        canOpen = true;
        canClose = false;
    }
    IEnumerator OnOpenDone()
    {
        yield return new WaitForSeconds(5.5f);
        present.SetActive(true);

        // MISSION pays a fixed 5000; ADS pays 1000 to 4999, since integer Random.Range excludes
        // its top.
        if (chestType == CHEST_TYPE.MISSION)
        {
            CoinManager.instance.TotalCoin += 5000;
            value.text = "5,000";
        }
        else if(chestType == CHEST_TYPE.ADS)
        {
            int coin = UnityEngine.Random.Range(1000, 5000);
            CoinManager.instance.TotalCoin += coin;
            value.text = coin.ToString("N0");
        }
        yield return new WaitForSeconds(0.5f);
		anim.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        SoundManager.PlaySound("box_done");
        canClose = true;

    }
}
