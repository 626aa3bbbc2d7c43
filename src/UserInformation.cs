/// <summary>
/// The platform user a user event is about. The default user manager has no platform users, so it
/// hands out default(UserInformation); nothing in the game reads a field of it.
/// </summary>
public struct UserInformation
{
}
