/// <summary>
/// The Google Play build's pay page, set by the server (key 101): the in-game page only, the
/// in-game page with the third-party pay beside it, or the third-party pay only.
/// </summary>
public enum GOOGLE_PAY_MODE
{
    NORMAL = 0,
    Contain_Other = 1,
    ONLY_OTHER = 2
}
