namespace com.game.data
{
    /// <summary>
    /// The layout of a stage group's page (table SysCopyPointVo): a kind per point (0 a small
    /// point between stages, else a stage), and each point's x,y.
    /// </summary>
    public class SysCopyPointVo
    {
        public uint id;
        public string typeList;
        public string posList;
    }
}
