using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One uGUI leaderboard row: rank, name, score, country and the Facebook picture.
/// </summary>
public class ScoreItem1 : MonoBehaviour
{
    public Text rank;
    public Text userName;
    public Text score;
    public Text country;
    public Image avatar;

    public void Init(string fbId, string score, string userName, string rank, string country)
    {
        this.rank.text = rank;
        this.userName.text = userName;
        this.score.text = score;
        this.country.text = country;
        // A failed picture load leaves the current avatar in place; an inactive row can't start one.
        if (!string.IsNullOrEmpty(fbId) && gameObject.activeInHierarchy)
            StartCoroutine(GraphUtil.LoadImgEnumerator("https://graph.facebook.com/" + fbId + "/picture?width=120&height=120",
                (Texture pictureTexture) =>
                {
                    if (pictureTexture != null)
                    {
                        Texture2D tex = (Texture2D)pictureTexture;
                        avatar.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    }
                }));
    }

    /// <summary>
    /// The signed-in player's own row.
    /// </summary>
    public void InitPlayerPosition(string rank, string score, string country)
    {
        FacebookPlayer p = FacebookManager.player;
        Init(p != null ? p.userID : string.Empty, score, p != null ? p.userName : string.Empty, rank, country);
    }
}
