/*
 * One level button on the map of MapDetail.selectedMap. Awake sets the lock state and stars from
 * saved data. Each unlocked button whose index is above the static currentLevel takes its place,
 * so after all Awakes currentLevel is the highest unlocked level, and that button selects itself
 * in Start. Selecting updates MapDetail and opens a friend leaderboard, fetched once per button
 * from DeviceStatistics and filled from the JSON reply. Update scales and fades unselected buttons
 * by their depth inside the turning map.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using Facebook.Unity;

public class ButtonLevel : MonoBehaviour
{
    /// <summary>
    /// Shared by all buttons: the selected button, or after Awake the highest unlocked one.
    /// </summary>
    public static ButtonLevel currentLevel;
    public GameObject[] stars;


    public Image bg;
    public Sprite normalStage;
    public Sprite lockStage;
    public Sprite bossStage;
    public Text btName;
    public CanvasGroup widget;
    private bool isLock;
    public int index;
    public GameObject starHide;
    public GameObject btLogin;

    public bool IsLock
    {
        get
        {
            return isLock;
        }
        set
        {
            isLock = value;
            if (isLock)
            {
                btName.color = new Color32(100, 100, 100, 255);
                bg.sprite = lockStage;
                starHide.SetActive(false);
            }
            else
            {
                starHide.SetActive(true);
                // Index 8 uses the boss sprite and hides its number.
                if (index == 8)
                {
                    bg.sprite = bossStage;
                    btName.gameObject.SetActive(false);
                }
                else
                    bg.sprite = normalStage;
                bg.color = Color.white;
                btName.color = new Color32(0, 223, 255, 255);

                // Keeps the highest unlocked index whatever the Awake order, e.g. unlocks at 1, 3
                // and 2 leave currentLevel on 3.
                if (currentLevel == null || currentLevel.index < index)
                    currentLevel = this;
            }
        }
    }

    public GameObject selected;

    public GameObject friendView;
    public GameObject friendPrefab;
    public GameObject grid;
    public ScoreItem1 currentUser;
    bool isInitFriend;
    void Update()
    {
        // Zeroing the rotation each frame keeps the button upright while its parent turns.
        transform.eulerAngles = Vector3.zero;
        if (selected.activeInHierarchy)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.5f, 1.5f, 1), 10 * Time.deltaTime);
            widget.alpha = 1;
        }
        else
        {
            // Depth z in the grandparent's space gives ratio = |z - 300| / 600 * 0.6; z = 300
            // gives 0 (alpha 0.1, scale 0.3), and z = -300 or 900 gives 0.6 (alpha 0.7, scale
            // 0.9).
            float ratio = Mathf.Abs(transform.parent.parent.InverseTransformPoint(transform.position).z - 300) / 600 * 0.6f;
            widget.alpha = ratio + 0.1f;
            transform.localScale = new Vector3(0.3f + ratio, 0.3f + ratio, 1f);
        }
    }

    void Awake()
    {
        IsLock = Constant.IsLockLevel(MapDetail.selectedMap, index);

        // Level 1 is open whatever the saved lock says.
        if (index == 1)
            IsLock = false;

        if (!isLock)
        {

            // Stars are set only for unlocked levels, at most three.
            int starCount = Constant.GetLevelStars(MapDetail.selectedMap, index);
            for (int i = 0; i < 3; i++)
            {

                stars[i].SetActive(i < starCount);
            }
        }

        // Two-digit label, e.g. 5 becomes 05.
        btName.text = index.ToString("00");
    }
    void Start()
    {
        if (this == currentLevel)
        {
            MapDetail.instance.OnSelectMap(index);
            currentLevel.selected.SetActive(!IsLock);

            ShowFriend();
        }
    }
    public void Select()
    {
        // Tapping the current button again does nothing; otherwise the old highlight is turned off
        // before this one takes over.
        if (currentLevel != this)
        {
            if (currentLevel != null)
            {
                currentLevel.selected.SetActive(false);
            }
            currentLevel = this;
            // A locked button still becomes current but shows no highlight.
            currentLevel.selected.SetActive(!IsLock);

            MapDetail.instance.OnSelectMap(index);

            ShowFriend();
        }
    }

    public void UnSelect()
    {
        friendView.gameObject.SetActive(false);

    }

    public void OnClickBt()
    {
        Select();
        // A locked button is selected for viewing but does not start the level.
        if (!IsLock)
        {
            MapDetail.selectedLevel = index;
            MapDetail.instance.OnStartClick();
        }

        SoundManager.PlaySound("Button");
    }

    public void ShowFriend()
    {

        // Opens the list only once DeviceStatistics is ready, for an unlocked level whose list is
        // not showing. The top-ten request is sent once per button, so later openings reuse the
        // filled grid.
        if (DeviceStatistics.isInit && !friendView.activeInHierarchy && !IsLock)
        {
            friendView.SetActive(true);

            if (!isInitFriend)
            {
                DeviceStatistics.instance.GetListHighScore(MapDetail.selectedMap, index, 0, 10, HighScoreProgress);
                isInitFriend = true;
            }
        }


    }

    public void ReShowFriend()
    {
        // Refreshes only the player's own row after Facebook data arrives; the leaderboard rows
        // stay as they are.
        DeviceStatistics.instance.GetListHighScore(MapDetail.selectedMap, index, 0, 10, HighScoreProgress1);
  
    }

    void HighScoreProgress1(string txt)
    {
     

        JSONNode json = JSON.Parse(txt);
      
        if (FB.IsLoggedIn)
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
     
        if (FB.IsLoggedIn)
        {
            btLogin.SetActive(false);
            // The player's rank and score come from my_info; when not logged in, the login button
            // shows instead.
            int position = json["my_info"]["position"].AsInt;
            currentUser.gameObject.SetActive(true);
            currentUser.InitPlayerPosition(position.ToString(), json["my_info"]["data"].Value, json["my_info"]["country"].Value);
        }

        else
        {
            btLogin.SetActive(true);
        }

        // Each entry adds a new row under grid with rank i + 1, after any rows already there.
        for (int i = 0; i < json["leaderboard"].Count; i++)
        {
            var item = json["leaderboard"][i];
            GameObject go = Instantiate(friendPrefab, grid.transform);
            go.SetActive(true);
            go.GetComponent<ScoreItem1>().Init(item["facebook_id"].Value, item["data"].Value, item["user_name"].Value, (i + 1).ToString(), item["country"].Value);
        }
    }

    private void OnEnable()
    {
        // Subscribed only while enabled; OnDisable and OnDestroy both remove it.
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
}
