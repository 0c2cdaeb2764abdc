namespace com.game.data
{
    /// <summary>
    /// A summon boss (table SysSummonBossVo): type 1 weapon, 2 costume; its monster; the rewards of
    /// the summoner and of the first kill, a [goods id,count] pair per job in job order; the pieces
    /// it drops, one count per job.
    /// </summary>
    public class SysSummonBossVo
    {
        public uint id;
        public int type;
        public int monster;
        public string summon_reward;
        public string first_reward;
        public string drop_debris;
    }
}
