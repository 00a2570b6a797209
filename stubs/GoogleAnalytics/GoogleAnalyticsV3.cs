// Stand-in for Google Analytics V3 (not rebuilt): events are written to the log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    static GoogleAnalyticsV3 current;

    // The scene's instance, or one made on first use.
    public static GoogleAnalyticsV3 instance
    {
        get
        {
            if (current == null) current = new GameObject("GoogleAnalyticsV3").AddComponent<GoogleAnalyticsV3>();
            return current;
        }
    }

    void Awake()
    {
        current = this;
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
