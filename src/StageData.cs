/// <summary>
/// A stage of a world.
/// </summary>
public class StageData
{
    public WaveMission mainMission;
}
