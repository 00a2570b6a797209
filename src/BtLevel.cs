/*
 * Represents one level button on a map's level selector. Awake reads the lock state and earned
 * stars for the selected map, and the IsLock setter restyles the button and records the highest
 * unlocked level in a static field. Each frame the selected button grows toward 1.5 scale while
 * the others fade and shrink with depth. Selecting a level informs the map detail panel and, once
 * per showing of the friend panel, requests the leaderboard and builds its rows; a Facebook
 * player-data event refreshes only the current user's row.
 */
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

public class BtLevel : MonoBehaviour
{
    public bool IsLock
    {
        get
        {
            return this.isLock;
        }
        // Locking greys the label and disables the collider so the button takes no clicks;
        // unlocking restores them, uses the boss sprite for level 8, and moves currentLevel to
        // this button when its index is higher, so the static field holds the highest unlocked
        // index set so far.
        set
        {
            this.isLock = value;
            if (this.isLock == true)
            {
                this.btName.color = new Color32(100, 100, 100, 255);
                this.bg.spriteName = "lockstage";
				base.GetComponent<Collider>().enabled = false;
                starHide.SetActive(false);
            }
            else
            {
                starHide.SetActive(true);
                if(index == 8)
                {
                    bg.spriteName = "stageboss";
                    btName.gameObject.SetActive(false);
                }
                else
                {
                    bg.spriteName = "stagethuong";
                }
                bg.color = Color.white;
                this.btName.color = new Color32(0, 223, 255, 255);
				base.GetComponent<Collider>().enabled = true;
                if(currentLevel == null || currentLevel.index < index)
                {
                    currentLevel = this;
                }
            }
        }
    }

    private void Update()
    {
        // Euler angles are zeroed each frame, so the button keeps a fixed orientation whatever its
        // parents' rotation.
        this.transform.eulerAngles = Vector3.zero;
        if (this.GetComponent<UIToggle>().value == true)
        {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(1.5f, 1.5f, 1f), 10 * Time.deltaTime);
            this.widget.alpha = 1;
        }
        else
        {
			
			// Unselected buttons fade and shrink with their depth in the grandparent's space:
			// local z 300 gives 0, so alpha 0.1 and scale 0.3, while z −300 gives 0.6, so alpha
			// 0.7 and scale 0.9.
			float alpha = Mathf.Abs(transform.parent.parent.InverseTransformPoint(this.transform.position).z - 300) / 600 * 0.6f;
			widget.alpha = alpha + 0.1f;
			transform.localScale = new Vector3(0.3f + alpha, 0.3f + alpha, 1);
        }
    }

    private void Awake()
    {
        IsLock = Constant.IsLockLevel(MapDetail.selectedMap, this.index);

        // Level 1 is always open, whatever the stored lock state.
        if(index == 1)
        {
            IsLock = false;
        }
        if (this.isLock == false)
        {
            // The star count switches on that many of the three star objects; 2 shows the first
            // two.
            int stars = Constant.GetLevelStars(MapDetail.selectedMap, this.index);
            for (int i = 0; i < 3; i++)
            {
                this.stars[i].SetActive((i < stars));
            }
        }
        this.btName.text = this.index.ToString("00");
        this.widget = this.GetComponent<UIWidget>();
    }

    public void OnValueChange()
    {
        if(this.GetComponent<UIToggle>().value == true)
        {
            MapDetail.instance.OnSelectMap(this.index);
            ShowFriend();
        }
    }

    private void ActiveEff()
    {
        this.eff.SetActive(true);
    }

    public void OnClickBt()
    {
        SoundManager.PlaySound("Button");
        MapDetail.selectedLevel = this.index;
        MapDetail.instance.OnStartClick();

    }

    public void ShowFriend()
    {
        if(DeviceStatistics.isInit == true)
        {
            // The active check stops a second selection from requesting the list again and adding
            // duplicate rows while the panel is already open.
            if(this.friendView.activeInHierarchy == false)
            {
                friendView.SetActive(true);
				DeviceStatistics.instance.GetListHighScore (MapDetail.selectedMap, this.index, 0, 10, HighScoreProgress);
            }
        }
    }

    public void ReShowFriend()
    {
		// Fetches the same first ten entries but refreshes only the current user's row, passing
		// "none" for the country.
		DeviceStatistics.instance.GetListHighScore (MapDetail.selectedMap, this.index, 0, 10, HighScoreProgress1);
    }

    void HighScoreProgress1(string txt)
    {
        JSONNode json = JSON.Parse(txt);
        if (FB.IsLoggedIn == true)
        {
            btLogin.SetActive(false);
            int position = json["my_info"]["position"].AsInt;
            currentUser.gameObject.SetActive(true);
            currentUser.InitPlayerPosition(position.ToString(), json["my_info"]["data"].Value, "none");
        }
    }

    void HighScoreProgress(string txt)
    {
        JSONNode json = JSON.Parse(txt);
        if (FB.IsLoggedIn == true)
        {
            btLogin.SetActive(false);
            int position = json["my_info"]["position"].AsInt;
            currentUser.gameObject.SetActive(true);
            currentUser.InitPlayerPosition(position.ToString(), json["my_info"]["data"].Value, json["my_info"]["country"].Value);
        }
        else
        {
            this.btLogin.SetActive(true);
        }

        // Each leaderboard entry becomes a grid child ranked by its order in the list, starting at
        // 1, and the grid is repositioned once all rows are added.
        for (int i = 0; i < json["leaderboard"].Count; i++)
        {
            JSONNode d = json["leaderboard"][i];
            GameObject o = NGUITools.AddChild(this.grid, this.friendPrefab);
            o.SetActive(true);
            o.GetComponent<ScoreItem>().Init(d["facebook_id"].Value, d["data"].Value, d["user_name"].Value, (i + 1).ToString(), d["country"].Value);
        }


		grid.GetComponent<UIGrid>().Reposition();

    }

    private void OnEnable()
    {
        // The handler is removed in OnDisable as well as OnDestroy, so a disabled button stops
        // refreshing.
        FacebookManager.onGetPlayerData += FacebookManager_onGetPlayerData;
    }

    private void FacebookManager_onGetPlayerData()
    {
        ReShowFriend();
    }

    private void OnDisable()
    {
        FacebookManager.onGetPlayerData -= FacebookManager_onGetPlayerData;
    }

    private void OnDestroy()
    {
        FacebookManager.onGetPlayerData -= FacebookManager_onGetPlayerData;
    }

    public static BtLevel currentLevel;

    public GameObject[] stars;

    public UISprite bg;

    public UILabel btName;

    public GameObject eff;

    private UIWidget widget;

    private bool isLock;

    public int index;

    public GameObject starHide;

    public GameObject btLogin;

    public GameObject friendView;

    public GameObject friendPrefab;

    public GameObject grid;

    public ScoreItem currentUser;


}
