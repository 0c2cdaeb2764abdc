namespace com.game.data
{
    /// <summary>
    /// A reward of the server-opening ranking event (table SysListActivityVo): the board's event
    /// (type: 20001 level, 20002 fight value, 20004 realm, 20005 charm), the last place it goes to
    /// (rank; a row's places start after the previous row's of the same type) and the goods it gives,
    /// "[goodsId,count,goodsId,count...]".
    /// </summary>
    public class SysListActivityVo
    {
        public int id;
        public int type;
        public int rank;
        public string reward;
    }
}
