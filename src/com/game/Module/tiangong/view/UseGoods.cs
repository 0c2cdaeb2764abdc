namespace com.game.module.tiangong.view
{
    /// <summary>A pill row's press ended having used allUseNum pills (the owner tells the server).</summary>
    public delegate void UseGoods(TianGongGoodsView view, int allUseNum);
}
