// Stand-in for the Facebook SDK's FB (not rebuilt): the signed-in user comes from the setting
// FB_SIGNED_IN_USER = "id|first name|picture url[|email]"; empty or unset means nobody is signed in.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn
        {
            get { return SignedInUser() != null; }
        }

        // Signing in succeeds for the user the setting names; with none the dialog counts as cancelled.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string[] user = SignedInUser();
            FacebookResult r = new FacebookResult { ResultDictionary = new Dictionary<string, object>() };
            if (user == null) r.Cancelled = true;
            else
            {
                r.AccessToken = AccessToken.CurrentAccessToken;
                r.ResultDictionary["user_id"] = user[0];
            }
            r.RawResult = JsonSerializer.Serialize(r.ResultDictionary);
            if (callback != null) callback(r);
        }

        // Answers "/me..." at once with the user's id, names, email and picture.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            string[] user = SignedInUser();
            FacebookResult r = new FacebookResult();
            if (user == null) r.Error = "not logged in";
            else if (!query.StartsWith("/me")) r.Error = "unsupported query: " + query;
            else
            {
                r.ResultDictionary = new Dictionary<string, object>
                {
                    { "id", user[0] },
                    { "first_name", user[1] },
                    { "name", user[1] },
                    { "email", user.Length > 3 ? user[3] : "" },
                    { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", user[2] } } } } },
                };
                r.RawResult = JsonSerializer.Serialize(r.ResultDictionary);
            }
            if (callback != null) callback(r);
        }

        // The setting split into id, first name, picture url and email; null when nobody is signed in.
        internal static string[] SignedInUser()
        {
            string s = Environment.GetEnvironmentVariable("FB_SIGNED_IN_USER");
            if (string.IsNullOrEmpty(s)) return null;
            string[] parts = s.Split('|');
            if (parts.Length < 3) Array.Resize(ref parts, 3);
            for (int i = 0; i < parts.Length; i++) parts[i] = parts[i] ?? "";
            return parts;
        }
    }
}
