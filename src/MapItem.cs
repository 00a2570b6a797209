using UnityEngine;

/// <summary>
/// A world on the map.
/// </summary>
public class MapItem : MonoBehaviour
{
    /// <summary>
    /// The highest world (0-based) whose first stage is unlocked; world 0 is always open.
    /// </summary>
    public static int maxIndex
    {
        get
        {
            int max = 0;
            for (int i = 1; i < 5; i++)
            {
                if (!Constant.IsLockLevel(i, 1))
                    max = i;
            }
            return max;
        }
    }
}
