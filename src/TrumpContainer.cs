using com.game.consts;
using com.game.module.test;
using com.game.vo;
using Com.Game.Module.Manager;
using Com.Game.Module.Trump;

/// <summary>
/// A pet slot: the pet's icon and the frame of its quality (children "icon" and "pzk"), its level
/// ("lv"), and a highlight ("hightlight") for the chosen one; grey while not enabled.
/// </summary>
public class TrumpContainer : Button
{
    /// <summary>The player's pet shown, null for a pet shown from the table or none.</summary>
    public TrumpVo trumpVo;

    public TrumpContainer initContainer()
    {
        highLight = NGUITools.FindInChild<UISprite>(gameObject, ItemContainer.IC_HIGHTLIGHT);
        NGUITools.SetActive(highLight, false);
        return this;
    }

    /// <summary>Shows the pet of config id trumpId as the table has it; 0 empties the slot.</summary>
    public void setTrumpId(uint trumpId)
    {
        trumpVo = null;
        Singleton<ItemManager>.Instance.InitItem(gameObject, trumpId, ItemType.Trump);
        NGUITools.SetActive(NGUITools.FindChild(gameObject, "lv"), false);
    }

    /// <summary>Shows the player's pet vo (null empties the slot), with its level when showLevel.</summary>
    public void setTrumpVO(TrumpVo vo, bool showLevel)
    {
        setTrumpId(vo == null ? 0 : vo.trumpId);
        trumpVo = vo;
        if (vo != null)
        {
            NGUITools.FindInChild<UISprite>(gameObject, "pzk").spriteName = TrumpLogic.GetTrumpColorBorder(vo.pTrump.quality);
            NGUITools.FindInChild<UILabel>(gameObject, "lv").text = "Lv." + vo.pTrump.level;
            NGUITools.SetActive(NGUITools.FindChild(gameObject, "lv"), showLevel);
        }
    }

    /// <summary>Draws the pet in colour (enabled) or in grey.</summary>
    public void setEnabled(bool enabled)
    {
        NGUITools.SetSpriteGray(NGUITools.FindInChild<UISprite>(gameObject, "icon"), !enabled);
    }
}
