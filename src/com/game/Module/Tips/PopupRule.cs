namespace Com.Game.Module.Tips
{
    /// <summary>
    /// Where a tips window opens: NORMAL at the point given, A_AutoRule at the item it tells of;
    /// Screen, downInMiddle and NO_BUTTON in the middle of the screen.
    /// </summary>
    public enum PopupRule
    {
        A_AutoRule,
        NORMAL,
        Screen,
        downInMiddle,
        NO_BUTTON
    }
}
