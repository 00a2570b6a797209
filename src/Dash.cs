/*
 * Drives the dash cooldown indicator. Active starts a cooldown, and Update fills two progress
 * sprites in opposite directions while keeping the view above the player horizontally, then
 * re-enables dashing when the cooldown ends.
 */
using UnityEngine;

public class Dash : MonoBehaviour
{
    public static Dash instance;
    public UISprite progress;
    public UISprite progress1;
    public GameObject view;
    private float loadTime;
    private float dashTime = 2f;
    public bool canDash = true;

    public void Active()
    {
        canDash = false;
        view.SetActive(true);
        progress.fillAmount = 1;
        loadTime = 0;
    }
    void Start()
    {
        instance = this;
        if (PlayerController.instance.Data.abilityType == "FLASH")
        {
            // A FLASH ability shortens the 2-second cooldown by its rate, so a rate of 0.5 gives
            // 1.5 seconds.
            dashTime -= PlayerController.instance.Data.abilityRate;
        }
    }
    void Update()
    {
        if (canDash == false)
        {
            loadTime += Time.deltaTime;
            if (loadTime >= dashTime)
            {
                canDash = true;
                view.SetActive(false);
                // Clamping loadTime makes this last frame show progress empty and progress1 full.
                loadTime = dashTime;
            }
            progress.fillAmount = 1 - loadTime / dashTime;
            progress1.fillAmount = loadTime / dashTime;
            // Projects the player to screen space and back into the UI camera's world so that only
            // the x position is matched.
            Vector3 posCam = Camera.main.WorldToScreenPoint(PlayerController.instance.transform.position);
            posCam = UICamera.currentCamera.ScreenToWorldPoint(posCam);
            this.transform.position = new Vector3(posCam.x, this.transform.position.y, this.transform.position.z);
        }
    }
}
