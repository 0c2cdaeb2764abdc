namespace com.game.data
{
    /// <summary>
    /// A trap's config row (table SysTrapVo): its kind (TrapVo.TrapVoIdType: 3 a thing with no
    /// effect shown), the effect it shows (res) and the milliseconds before the effect shows (delay).
    /// </summary>
    public class SysTrapVo
    {
        public uint id;
        public int type;
        public int res;
        public int delay;
    }
}
