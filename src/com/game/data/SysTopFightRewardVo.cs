namespace com.game.data
{
    /// <summary>
    /// A duel ranking reward (table SysTopFightRewardVo), rows by rank: a row covers the ranks after
    /// the previous row's id up to its own; id 0 (last) covers the rest. goods_reward is
    /// "[[id,count],...]".
    /// </summary>
    public class SysTopFightRewardVo
    {
        public int id;
        public string desc;
        public string goods_reward;
    }
}
