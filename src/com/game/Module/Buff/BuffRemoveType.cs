namespace Com.Game.Module.Buff
{
    /// <summary>
    /// How a buff runs out (PBuff.type), from SysBuffVo.last_type 1..4: after a time in seconds
    /// (val falls 500 a half second), after a time in milliseconds, after some hits taken, after
    /// some heals.
    /// </summary>
    public enum BuffRemoveType
    {
        BUFF_LAST_TYPE_TIME = 1,
        BUFF_LAST_TYPE_SECOND = 2,
        BUFF_LAST_TYPE_SPECIAL1 = 3,
        BUFF_LAST_TYPE_SPECIAL2 = 4
    }
}
