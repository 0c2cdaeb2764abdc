using Assets.Scripts.com.game.module.Tips;
using com.game.consts;
using com.game.module.test;
using com.game.vo;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Tips
{
    /// <summary>
    /// Ties tips to item slots: while a slot is held down, the tips of what it holds show beside it
    /// (equipment in EquipmentTipsView, other goods in GoodsTipsView, a trump in TrumpTipsView).
    /// </summary>
    public class TipsManager : Singleton<TipsManager>
    {
        public void openTipsByGoodsId(uint goodsId, UIWidgetContainer slot, PopupRule rule = PopupRule.A_AutoRule)
        {
            slot.onPress = delegate(GameObject go, bool pressed)
            {
                Vector3 at = go.transform.position;
                if (GoodsConst.IsEquip(goodsId))
                {
                    Show(pressed, EquipmentTipsView.Instance, delegate { EquipmentTipsView.Instance.openViewByGoodsId(goodsId, rule, at.x, at.y); });
                }
                else
                {
                    Show(pressed, GoodsTipsView.Instance, delegate { GoodsTipsView.Instance.openViewByGoodsId(goodsId, rule, at.x, at.y); });
                }
            };
        }

        public void regisetTipsByTrump(TrumpVo trump, UIWidgetContainer slot, PopupRule rule = PopupRule.A_AutoRule)
        {
            slot.onPress = delegate(GameObject go, bool pressed)
            {
                Show(pressed, TrumpTipsView.Instance, delegate { openTrumpTips(trump, slot, rule); });
            };
        }

        public void regisetTipsByTrump(PTrump trump, UIWidgetContainer slot, PopupRule rule = PopupRule.A_AutoRule)
        {
            regisetTipsByTrump(new TrumpVo { pTrump = trump }, slot, rule);
        }

        /// <summary>Shows the tips of data, a TrumpVo or a PTrump, beside slot.</summary>
        public void openTrumpTips(object data, UIWidgetContainer slot, PopupRule rule)
        {
            TrumpVo trump = data as TrumpVo ?? new TrumpVo { pTrump = (PTrump)data };
            Vector3 at = slot.transform.position;
            TrumpTipsView.Instance.openView(trump, rule, at.x, at.y);
        }

        private static void Show(bool pressed, IView tips, System.Action open)
        {
            if (pressed)
            {
                open();
            }
            else
            {
                tips.CloseView();
            }
        }
    }
}
