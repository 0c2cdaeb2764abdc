/// <summary>
/// The feature mode the server sets (key 100), as GameConfig.FuncMode documents it: 0 is the
/// third-party review mode (TW_CHECK), which hides VIP, ranks and the paid features; 1 is the
/// default.
/// </summary>
public enum FUNCTION_MODE
{
    TW_CHECK = 0,
    NORMAL = 1
}
