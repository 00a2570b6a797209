// Stand-in for the Facebook SDK's AccessToken: the signed-in user's token (null when nobody is signed in).
namespace Facebook.Unity
{
    public class AccessToken
    {
        public string UserId { get; private set; }

        public static AccessToken CurrentAccessToken
        {
            get
            {
                string[] user = FB.SignedInUser();
                return user == null ? null : new AccessToken { UserId = user[0] };
            }
        }
    }
}
