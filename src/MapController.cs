using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map screen: the player's total stars, the chest view and the popups open on the map.
/// </summary>
public class MapController : MonoBehaviour
{
    public static MapController instance;
    public GameObject chestView;
    public LoadingScreen loadingScr;
    // The popups shown on the map add and remove themselves here.
    public List<GameObject> listView = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The saved stars of all 5 worlds x 8 stages.
    /// </summary>
    public int TotalStars
    {
        get
        {
            int total = 0;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 1; j <= 8; j++)
                {
                    total += Constant.GetLevelStars(i, j);
                }
            }
            return total;
        }
    }
}
