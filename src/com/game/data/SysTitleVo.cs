namespace com.game.data
{
    /// <summary>
    /// A title's config row (table SysTitleVo): its picture, name and the name's colour "r,g,b".
    /// </summary>
    public class SysTitleVo
    {
        public uint id;
        public string name;
        public uint res_id;
        public string border_color;
    }
}
