/// <summary>
/// The signed-in Facebook user.
/// </summary>
public class FacebookPlayer
{
    public string userID;
    public string userName;
}
