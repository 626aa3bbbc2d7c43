/// <summary>
/// One friend entry; the constructor fills only username, so userId stays null until assigned.
/// </summary>
public class PlatformFriendData
{
    public string username;
    public string userId;

    public PlatformFriendData(string username)
    {
        this.username = username;
    }
}
