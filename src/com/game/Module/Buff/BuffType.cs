namespace Com.Game.Module.Buff
{
    /// <summary>
    /// The kinds of buff (SysBuffVo.type). An ATTRIBUTE buff changes a property of the role while
    /// it lasts (BuffAttr.CalcAttr).
    /// </summary>
    public enum BuffType
    {
        ATTRIBUTE = 1
    }
}
