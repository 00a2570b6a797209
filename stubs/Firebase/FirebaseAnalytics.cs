// Stand-in for Firebase Analytics (not rebuilt): events and user properties are written to the log.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Firebase event " + name + " " + string.Join<Parameter>(", ", parameters));
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("Firebase user property " + name + "=" + property);
        }
    }
}
