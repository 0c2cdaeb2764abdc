/*
 * Shows the duel's reward table by rank. Init builds it from the SysTopFightRewardVo config rows
 * and the player's rank from PVPDuelMode.MyInfo. Each config row becomes one copy of the template
 * item in the grid. The copy shows a medal icon for ids 1 to 3 or the row's description otherwise,
 * lists its goods rewards, and is highlighted when the player's rank falls in the row's range.
 */
using com.game.data; 
using com.game.manager; 
using com.game.module.test; 
using com.game.vo; 
using System.Collections.Generic; 
using com.game.utils;
using UnityEngine;

namespace Com.Game.Module.PvpDuel
{
    public class PVPDuelRankView : BaseView<PVPDuelRankView>
    {
        private UILabel lab_myRank;
        private UILabel lab_timeDesc;

        private UIGrid itemGrid;
        private GameObject rankItemTemplate;
        private string[] iconName = new []{"icon_LVone","icon_LVtwo","icon_LVthree"};

        public override string url
        {
            get { return "UI/PvpDuel/PVPDuelRankView.assetbundle"; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        protected override void Init()
        {
            Button btn_close = FindInChild<Button>("btn_close");
            btn_close.onClick = (GameObject obj) =>
            {
                CloseView();
            };
            lab_myRank = FindInChild<UILabel>("lab_myRank");
            lab_timeDesc = FindInChild<UILabel>("lab_timeDesc");
            itemGrid = FindInChild<UIGrid>("panel/grid");
            rankItemTemplate = FindChild("panel/grid/rankItem");

            // Rank stays 0 when no panel info has been received yet.
            int rank = 0;
            List<SysTopFightRewardVo> data = BaseDataMgr.instance.GetDataListByType<SysTopFightRewardVo>();
            if (Singleton<PVPDuelMode>.Instance.MyInfo != null)
            {
                rank = Singleton<PVPDuelMode>.Instance.MyInfo.myRank;
            }

            string rankResult = rank.ToString();            
            // A rank of 0 or below shows the PVPDuelRankView_100 text instead of a number.
            if (rank <= 0 )
            {
                rankResult = LanguageManager.GetWord("PVPDuelRankView_100"); 
            }
            lab_myRank.text = LanguageManager.GetWord("PVPDuelRankView_200") + rankResult;

            for (var i = 0; i < data.Count; i++)
            {
                SysTopFightRewardVo vo = data[i];
                SysTopFightRewardVo lowunshow = null;
                bool isInner = false;

                int from = vo.id;
                int to = vo.id;

                if (i > 0)
                {
                    lowunshow = data[i - 1];

                }

                // When ids are not adjacent, a row covers the ranks from the previous row's id + 1
                // up to its own id. For example, rows 3 then 10 give the second row the range 4 to
                // 10, so rank 7 highlights it. Adjacent ids leave the range as the single rank.
                if (lowunshow != null && vo.id - lowunshow.id > 1)
                {
                    from = lowunshow.id+1;
                }
                // Row id 0 is the catch-all: it is highlighted when the rank is beyond the
                // previous row's id or the player has no rank (0). It reads data[i - 1], so it
                // needs a row before it.
                if (vo.id == 0)
                {
                    isInner = rank > lowunshow.id || rank == 0;
                }
                else
                {
                    if (rank >= from && rank <= to)
                    {
                        isInner = true;
                    }
                    else
                    {
                        isInner = false;
                    }
                }
                // Each row is a new copy of the template under the grid, and the copy is switched
                // active explicitly.
                GameObject item = NGUITools.AddChild(itemGrid.gameObject, rankItemTemplate);
                item.SetActive(true);
                setItemInfo(item, vo,isInner);
            }

        }

        private void setItemInfo(GameObject item,SysTopFightRewardVo vo, bool inner)
        {
            UISprite icon = NGUITools.FindInChild<UISprite>(item, "icon");
            UILabel label = NGUITools.FindInChild<UILabel>(item, "label");
            UISprite select = NGUITools.FindInChild<UISprite>(item, "select");

            NGUITools.SetActive(select,inner);

            // Ids 1 to 3 show a medal sprite chosen by id - 1 (id 2 gives icon_LVtwo) and hide the
            // label; id 0 and ids above 3 show vo.desc instead.
            if (vo.id != 0 && vo.id < 4)
            {
                NGUITools.SetActive(label,false);
                NGUITools.SetActive(icon, true);
                icon.spriteName = iconName[vo.id -1];
            }else
            {
                NGUITools.SetActive(label, true);
                NGUITools.SetActive(icon, false);
                label.text = vo.desc;
            }
            // goods_reward is read as a flat list of goods-id and count pairs. For example,
            // 1001,5,1002,3 fills btn_item1 with 5 of goods 1001 and btn_item2 with 3 of goods
            // 1002. An odd trailing number is dropped by the division.
            int[] rewards = StringUtils.GetArrayStringToInt(vo.goods_reward);
            int length = rewards.Length / 2;

            for (int i = 0; i < length; i++)
            {
                ItemContainer container = NGUITools.AddMissingComponent<ItemContainer>(NGUITools.FindChild(item, "btn_item" + (i + 1)));
                container.initContainer();
                container.setGoods((uint)rewards[i * 2],0, true);
                container.setItemCount((uint)rewards[i*2 + 1] , true , false);
                container.updateGoodsSprite();
            }
        }


        protected override void HandleAfterOpenView()
        {

        }
        protected override void HandleBeforeCloseView()
        {

        }

        public override void Destroy()
        {

        }

    }
}
