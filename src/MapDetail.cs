using UnityEngine;

/// <summary>
/// The selected world and stage on the map, and the start of that stage.
/// </summary>
public class MapDetail : MonoBehaviour
{
    public static MapDetail instance;
    public static int selectedMap, selectedLevel;

    void Awake()
    {
        instance = this;
    }

    public void OnSelectMap(int level)
    {
        selectedLevel = level;
    }

    /// <summary>
    /// Starts the selected stage as a normal one; a stage costs one stamina, and without it the
    /// click does nothing. World 0 loads "Map", later worlds "Map1", "Map2" and so on.
    /// </summary>
    public void OnStartClick()
    {
        if (StaminaBoard.instance.SubTractStanima(1))
        {
            SoundManager.PlaySound("Start");
            string mapClip = "Map";
            if (selectedMap > 0)
                mapClip = mapClip + selectedMap;
            GameManager.IsDailyQuest = false;
            MapController.instance.loadingScr.Close(mapClip);
        }
    }
}
