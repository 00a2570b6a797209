using UnityEngine;

/// <summary>
/// The star reward board of the selected world.
/// </summary>
public class RewardStarBoard : MonoBehaviour
{
    public static RewardStarBoard instance;
    // The dot lit while a reward waits to be claimed.
    public GameObject notifi;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The saved stars of the selected world's 8 stages.
    /// </summary>
    public int StarsCount
    {
        get
        {
            int total = 0;
            for (int j = 1; j <= 8; j++)
            {
                total += Constant.GetLevelStars(MapDetail.selectedMap, j);
            }
            return total;
        }
    }
}
