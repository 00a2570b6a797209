/*
 * Fills a leaderboard row for the logged-in Facebook user. Init starts a Graph API request for the
 * user's first name and picture and shows the map star total as the score. The callback later
 * fills the name label and loads the picture into the avatar texture.
 */
using Facebook.Unity;
using UnityEngine;

public class BtHighScore : MonoBehaviour
{
    public void Init()
    {
        GetPlayerInfo();

        this.value = MapController.instance.TotalStars;

        // The object name is 100 minus the score, zero-padded to three digits, so a higher score
        // gives a smaller name; 37 stars gives "063".
        gameObject.name = (100 - value).ToString("000");
        this.score.text = this.value.ToString();
    }

    private void Start()
    {
        gameObject.name = (100 - value).ToString("000");
        this.score.text = this.value.ToString();
    }

    public void GetPlayerInfo()
    {
        string query = "/me?fields=id,first_name,picture.width(120).height(120)";
        FB.API(query, HttpMethod.GET, this.GetPlayerInfoCallback, null);
    }


    private void GetPlayerInfoCallback(IGraphResult result)
    {
        // On error the row keeps whatever name and avatar it already had.
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        string txt;
        if (Utilities.TryGetValue<string>(result.ResultDictionary, "first_name", out txt))
        {
            this.name.text = txt;
        }

        string url = GraphUtil.DeserializePictureURL(result.ResultDictionary);

        StartCoroutine(GraphUtil.LoadImgEnumerator(url,
                (Texture pictureTexture) =>
                {
                    if (pictureTexture != null)
                    {
                        this.avatar.mainTexture = pictureTexture;
                    }
                }
            ));
    }

    public UILabel index;

    public UILabel name;

    public UILabel score;

    public UITexture avatar;

    public int value;
}
