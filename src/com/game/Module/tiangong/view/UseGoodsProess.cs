namespace com.game.module.tiangong.view
{
    /// <summary>A pill row used useNum more pills (the owner adds their exp at once).</summary>
    public delegate void UseGoodsProess(TianGongGoodsView view, int useNum);
}
