namespace com.game.Manager
{
    /// <summary>
    /// Runs when the player picks an option (an alert's button, a check's follow-up).
    /// </summary>
    public delegate void ClickCallback();
}
