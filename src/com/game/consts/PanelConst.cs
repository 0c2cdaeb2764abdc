namespace com.game.consts
{
    /// <summary>
    /// The ids of game functions that a screen shows (BaseView.panelID): the open-level and rules
    /// id.
    /// </summary>
    public enum PanelConst
    {
        NFUNC_PANEL_BOSS = 45
    }
}
