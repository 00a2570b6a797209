/*
 * Star-count reward for the selected map. Each instance has an index and a star requirement, and
 * its claimed flag is saved under a key built from map and index. Start shows the claim button
 * when the reward is unclaimed and enough stars are collected, lighting the board's notification
 * dot, and fills the reward amounts from map and index. OnClaim saves the flag, pays coins, gems
 * and stamina, and swaps the button for the claimed mark.
 */
using UnityEngine;
using CodeStage;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class ButtonRewardStar : MonoBehaviour
{
    public GameObject buttonClaim;
    public GameObject claimed;

    public Text missionText;
  
    public int index;

    public int requireStars;

    public int totalCoin, totalStamina, totalGem;

    public Text textCoin, textGem, textStamina;

    private bool isClaim;

	void Start ()
    {
        // Key example: map 2, index 3 reads "Claim2_3".
        isClaim = ObscuredPrefs.GetBool("Claim" + MapDetail.selectedMap + "_" + index, false);
        if (!isClaim)
        {
            if (RewardStarBoard.instance.StarsCount >= requireStars)
            {
                buttonClaim.SetActive(true);
                // Any claimable reward lights the shared dot; only OnClaim turns it off here.
                RewardStarBoard.instance.notifi.SetActive(true);
            }
            else
            {
                buttonClaim.SetActive(false);
            }
               
        }
        else
        {
            claimed.SetActive(true);
            buttonClaim.SetActive(false);
        }

        // Rewards grow with the map, and maps past 3 use the last values. Index 1 pays coins, 2
        // pays coins and 10 stamina, and 3 pays coins and gems, e.g. map 1 index 3 gives 30000
        // coins and 200 gems. Other indexes keep the inspector values.
        switch (index)
        {
            case 1:
                if (MapDetail.selectedMap == 0)
                    totalCoin = 2000;
                else if (MapDetail.selectedMap == 1)
                    totalCoin = 5000;
                else if (MapDetail.selectedMap == 2)
                    totalCoin = 10000;
                else if (MapDetail.selectedMap == 3)
                    totalCoin = 15000;
                else
                    totalCoin = 20000;
                break;

            case 2:
                if (MapDetail.selectedMap == 0)
                    totalCoin = 5000;
                else if (MapDetail.selectedMap == 1)
                    totalCoin = 15000;
                else if (MapDetail.selectedMap == 2)
                    totalCoin = 30000;
                else if (MapDetail.selectedMap == 3)
                    totalCoin = 40000;
                else
                    totalCoin = 50000;
                totalStamina = 10;
                break;
            case 3:
                if (MapDetail.selectedMap == 0)
                {
                    totalCoin = 10000;
                    totalGem = 100;
                }
                else if (MapDetail.selectedMap == 1)
                {
                    totalCoin = 30000;
                    totalGem = 200;
                }
                else if (MapDetail.selectedMap == 2)
                {
                    totalCoin = 50000;
                    totalGem = 400;
                }
                else if (MapDetail.selectedMap == 3)
                {
                    totalCoin = 60000;
                    totalGem = 600;
                }
                else
                {
                    totalCoin = 75000;
                    totalGem = 1000;
                }
                break;

        }
        // A zero amount leaves that label's scene text unchanged.
        if (totalCoin > 0)
        {
            textCoin.text = totalCoin.ToString("N0");
        }

        if (totalStamina > 0)
        {
            textStamina.text = totalStamina.ToString("N0");
        }

        if (totalGem > 0)
        {
            textGem.text = totalGem.ToString("N0");
        }

    }

    public void OnClaim()
    {
        // The dot stays lit while another reward still waits to be claimed.
        RewardStarBoard.instance.notifi.SetActive(System.Array.Exists(FindObjectsOfType<ButtonRewardStar>(), b => b != this && b.buttonClaim.activeSelf));
        // Saved under the same key Start reads, before the reward is paid.
        isClaim = true;
        ObscuredPrefs.SetBool("Claim" + MapDetail.selectedMap + "_" + index, true);
        CoinManager.instance.TotalCoin += totalCoin;
        CoinManager.instance.TotalCrystal += totalGem;
        if (totalStamina > 0)
        {
            // Unsaved stamina counts as 8, so a first claim stores 8 + 10 = 18.
            ObscuredPrefs.SetInt("STAMINA", ObscuredPrefs.GetInt("STAMINA", 8) + totalStamina);
        }

        buttonClaim.SetActive(false);
        claimed.SetActive(true);
    }
}
