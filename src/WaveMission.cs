/// <summary>
/// A stage's main mission; the screens of this fragment only hand it on.
/// </summary>
public class WaveMission
{
}
