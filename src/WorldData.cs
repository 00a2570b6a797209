using System.Collections.Generic;

/// <summary>
/// A world of the map and its stages (level n is listStage[n - 1]).
/// </summary>
public class WorldData
{
    public List<StageData> listStage = new List<StageData>();
}
