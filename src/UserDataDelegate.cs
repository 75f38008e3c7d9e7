/// <summary>
/// Callback given a UserData; the vehicle controller's save and load handlers have this signature.
/// </summary>
public delegate void UserDataDelegate(UserData data);
