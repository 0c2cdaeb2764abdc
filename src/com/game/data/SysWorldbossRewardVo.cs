namespace com.game.data
{
    /// <summary>
    /// The world boss's reward for a damage rank (table SysWorldbossRewardVo, id = the rank):
    /// "[[goods id,count],...]".
    /// </summary>
    public class SysWorldbossRewardVo
    {
        public uint id;
        public string reward;
    }
}
