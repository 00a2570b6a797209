/*
 * Talks to the game server for one Android device. On start it reads the device's secure Android
 * ID, then posts device, Facebook and per-stage records and stores the server's update notice and
 * ad settings. It also fetches a server Unix time, and later time queries extend that time with
 * local elapsed time. Score upload and leaderboard reads run only after the info response has been
 * parsed, because they check isInit, which BindingInfo sets. Backup posts the serialized
 * PlayerProfile only when a Facebook user is present, and the static fields share the instance,
 * request flags and last time string.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class DeviceStatistics : MonoBehaviour {

    /// <summary>
    /// Set in Start; it stays null until this component has started.
    /// </summary>
    public static DeviceStatistics instance;

	/// <summary>
	/// Replaced in Start by the secure settings value; every request sends whatever this holds at
	/// the time it is built.
	/// </summary>
	public static string androidID = "0000000000000000";


    public string advertiserID = string.Empty;

    /// <summary>
    /// BindingInfo sets this once an info response arrives; PushStage and GetListHighScore do
    /// nothing while it is false.
    /// </summary>
    public static bool isInit;
    /// <summary>
    /// Copied from the update.force flag of the info response.
    /// </summary>
    public static bool needUpdate;

    public string title;
    public string message;
    public string url;

    /// <summary>
    /// Cleared in Start and set again when the info request finishes, whether the request failed or
    /// succeeded.
    /// </summary>
    public static bool isRequest = true;
    /// <summary>
    /// Holds the server's curr_time string after BindingInfo, and the raw get_time body after
    /// RequestTime succeeds; whichever response is handled last wins.
    /// </summary>
    public static string currentTime = string.Empty;

	public bool isGameCenterConnect;

	/// <summary>
	/// Server time captured when the get_time response arrived. It is paired with timeStartSecond
	/// so that later reads add only local elapsed realtime.
	/// </summary>
	public System.DateTime systemTime;

	public float timeStartSecond;

	// Use this for initialization
	void Start () {
        instance = this;
        isRequest = false;
		// Reaches the current activity's content resolver through JNI to read the secure
		// android_id setting; this path exists only on an Android player.
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		androidID = secure.CallStatic<string>("getString", contentResolver, "android_id");
		// Both requests start after the ID is read, so they send the real value.
		PushInfo();
    }

	/// <summary>
	/// Starts the info upload and the time request concurrently; neither waits for the other.
	/// </summary>
	public void PushInfo() {
		StartCoroutine (PushInfoProgress());
		StartCoroutine (RequestTime());
	}

    IEnumerator PushInfoProgress()
    {
        string fbID = string.Empty;
        string fbName = string.Empty;

        if (FacebookManager.player != null)
        {
            fbID = FacebookManager.player.userID;
            fbName = FacebookManager.player.userName;
        }

        WWWForm form = new WWWForm();
		form.AddField ("index", "info");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        form.AddField("facebook_id", fbID);
        form.AddField("user_name", fbName);
		form.AddField("email", FacebookManager.email);
		form.AddField ("version_code", "1");
		string dataStage = string.Empty;
		// The checkscore flag makes the score cap below run only once. Before the flag is set, any
		// stored score above 10000 is rewritten as 500, both in local storage and in the upload.
		bool isCheck = ObscuredPrefs.GetBool("checkscore", false);
		for (int i = 0; i < 5; i++) {
			for (int j = 1; j <= 8; j++) {
				int score = Constant.GetHighScore(i, j);
				if (!isCheck && score > 10000)
					score = 500;
				Constant.SetHighScore(i, j, score);
				int combo = Constant.GetHighestCombo(i, j);
				int time = Constant.GetTimeClear(i, j);
				// Builds 40 entries, one for each world 1 to 5 and stage 1 to 8. For example,
				// world index 0, stage 3, score 1200, time 45 and combo 7 give "1.3.1200.45.7,".
				// The string keeps a trailing comma.
				dataStage += (i+1).ToString() + "." + j.ToString() + "." + score.ToString() + "." + time.ToString() + "." + combo.ToString() + ","; 
			}
		}
		ObscuredPrefs.SetBool("checkscore", true);
		form.AddField ("data_stage", dataStage);
		print("fbid "+fbID);
		print("username "+fbName);
		print("email "+FacebookManager.email);
		print("data_stage "+dataStage);
        WWW www = new WWW("https://game-server.example/index.php", form);
        yield return www;
		// Marked done before the result is checked, so anything waiting on isRequest also proceeds
		// after a failed request.
		isRequest = true;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("Error push: " + www.error);
        }
        else
        {
            BindingInfo(www.text);
        }

    }

    void BindingInfo(string text)
    {
        // Set before any field is read from the response.
        isInit = true;
        var json = SimpleJSON.JSON.Parse(text);
        currentTime = json["curr_time"].Value;
        title = json["update"]["title"].Value;
        message = json["update"]["message"].Value;
        url = json["update"]["url"].Value;
        needUpdate = json["update"]["force"].AsBool;
        string main = json["main_ads"]["type"].Value;
        string other = json["default_ads"]["type"].Value;
        // Each ad block stores its id under the key for its type. When both blocks share a type,
        // the default block is written second and its id overwrites the main one. Types other than
        // these two leave those keys untouched.
        if (main.Equals("unity"))
            ObscuredPrefs.SetString("unityID", json["main_ads"]["ads_id"].Value);
        else if (main.Equals("admob"))
            ObscuredPrefs.SetString("admobID", json["main_ads"]["ads_id"].Value);
        
        if (other.Equals("unity"))
            ObscuredPrefs.SetString("unityID", json["default_ads"]["ads_id"].Value);
        else if (other.Equals("admob"))
            ObscuredPrefs.SetString("admobID", json["default_ads"]["ads_id"].Value);

        // The raw types and ids are stored whatever the type, so the settings are kept even for
        // unrecognised types.
        ObscuredPrefs.SetString("main_ads_type", main);
        ObscuredPrefs.SetString("main_ads_id", json["main_ads"]["ads_id"].Value);
        ObscuredPrefs.SetString("default_ads_type", other);
        ObscuredPrefs.SetString("default_ads_id", json["default_ads"]["ads_id"].Value);

    }

    public void PushStage(int world, int level, int score, int clearTime, int combo)
    {
        // Dropped silently until the info response has been parsed.
        if (isInit)
            StartCoroutine(PushScore(world, level, score, clearTime, combo));
    }

    /// <summary>
    /// The response and any error are ignored. World is sent one-based and stage as given.
    /// </summary>
    IEnumerator PushScore(int world, int level, int score, int clearTime, int combo)
    {
        WWWForm form = new WWWForm();
		form.AddField("index", "push_astage_data");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        form.AddField("world", (world+1).ToString());
        form.AddField("stage", level.ToString());
        form.AddField("high_score", score);
        form.AddField("clear_time", clearTime.ToString());
        form.AddField("high_combo", combo.ToString());
		form.AddField ("version_code", "3");
        WWW www = new WWW("https://game-server.example/index.php", form);
        yield return www;
    }
	

    public void GetListHighScore(int world, int level, int fromID, int num, Action<string> OnDone)
    {
        if (isInit)
            StartCoroutine(ProcessGetHighScore(world, level, fromID, num, OnDone));
    }

    IEnumerator ProcessGetHighScore(int world, int level, int fromID, int num, Action<string> OnDone)
    {
        WWWForm form = new WWWForm();
		form.AddField("index", "lb_single");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);

        // The Facebook id is sent only when a player is logged in; otherwise the field is left
        // out.
        if (FacebookManager.player != null)
        {
            string fbID = FacebookManager.player.userID;

            form.AddField("facebook_id", fbID);
        }
        form.AddField("world", (world+1).ToString());
        form.AddField("stage", level.ToString());
        form.AddField("data_type", "high_score");
        form.AddField("from", fromID.ToString());
        form.AddField("num", num.ToString());
        form.AddField("type", "stage");
        WWW www = new WWW("https://game-server.example/index.php", form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("Error get score: " + www.error);
        }
        else
        {
            // OnDone receives the raw response text and is not called at all on a network error.
            if (OnDone != null)
                OnDone(www.text);
        }
	}

	public void BackUp() {
		StartCoroutine (RequestBackup());
	}

	IEnumerator RequestBackup() {
		PlayerProfile aPro = new PlayerProfile ();
		string data = aPro.SaveProfile ();
		// StringWriter is UTF-16, so XmlSerializer writes that encoding into the declaration;
		// removing the attribute leaves a declaration with no encoding before upload.
		data = data.Replace ("encoding=\"utf-16\"", "");
		string fbId = string.Empty;
		if (FacebookManager.player != null)
		{
			fbId = FacebookManager.player.userID;
		}
		WWWForm form = new WWWForm();
		form.AddField("index", "backup");
		// Backups are sent only for a Facebook user. Without one the coroutine ends before any
		// request, although the profile has already been serialized.
		if (string.IsNullOrEmpty (fbId))
			yield break;
		
		form.AddField("platform", "android");
		form.AddField("android_id", androidID);
		if(!string.IsNullOrEmpty(fbId))
		{
			// The id sent comes from the current Facebook access token, not from
			// FacebookManager.player.
			form.AddField("facebook_id", Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
			form.AddField("user_name", FacebookManager.player.userName);
			form.AddField("email", FacebookManager.email);
		}
		form.AddField ("data_backup", data);
		WWW www = new WWW("https://game-server.example/index.php", form);
		yield return www;
	}

    public void SendTingTingEvent()
    {
    }


	/// <summary>
	/// Dùng để lấy thời gian hiện tại. 
	/// CHÚ Ý: systemTime là giá trị dc response từ server, ko phải time trên máy 
	/// do người dùng có thể chỉnh sửa.
	/// </summary>
	/// <returns>The current time.</returns>
	public System.DateTime GetCurrentTime()
	{
		// Adds the realtime seconds elapsed since the time response to the server time. Before any
		// response arrives, systemTime holds its default value and the sum starts from there.
		return systemTime.AddSeconds(Time.realtimeSinceStartup - timeStartSecond);
	}

	/// <summary>
	/// Gets the next day time.
	/// </summary>
	/// <returns>The next day time.</returns>
	public System.TimeSpan GetNextDayTime()
	{
		System.DateTime realTime = systemTime.AddSeconds(Time.realtimeSinceStartup - timeStartSecond);

		//Hàm Subtract để lấy phần dư cho tới cuối ngày hiện tại.
		System.DateTime nextMidnight = realTime.Subtract(new System.TimeSpan(realTime.Hour, realTime.Minute, realTime.Second)).AddDays(1);
		// For example, at 22:30:15 removing the time gives midnight at the start of the day,
		// adding a day gives the next midnight, and the result is 01:29:45.
		return nextMidnight - realTime;
	}

	IEnumerator RequestTime()
	{
        WWWForm form = new WWWForm();
		WWW www = new WWW("https://game-server.example/index.php?index=get_time", form);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{			
			currentTime = www.text;
			// The body must be a plain numeric Unix timestamp; double.Parse throws on anything
			// else, and the coroutine stops before the connection flag is set.
			systemTime = NetWorkControl.UnixTimeStampToDateTime (double.Parse (currentTime));
			// Records the realtime of arrival so that GetCurrentTime and GetNextDayTime can add
			// the elapsed seconds.
			timeStartSecond = Time.realtimeSinceStartup;
			NetWorkControl.instance.internetConnection = true;
		}
	}

	void OnApplicationPause(bool pauseStatus) {
		//Neu co net-> ket noi 1 lan~ nua~
		//On Application Focus ko hoat dong vi da dang nhap roi'
		if(pauseStatus == false && !NetWorkControl.instance.internetConnection) {
			// Retried on resume only while the connection flag is false; a successful RequestTime
			// sets it true.
			StartCoroutine(RequestTime());
		}
	}
}
