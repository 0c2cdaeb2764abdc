/*
 * Shows one round's reward and the player's damage from a SummonBossRoundRewardMsg_47_4.
 * OpenView(msg) stores the message before the base open. HandleAfterOpenView fills the item slot,
 * item name and damage label from it each time the view opens. Tapping the mask closes the view.
 */
using com.game.module.test;
using com.game.manager;
using com.game.consts;
using Com.Game.Module.Manager;
using Proto;
using UnityEngine;

namespace Com.Game.Module.SummonBoss
{
    public class SummonBossRewardView : BaseView<SummonBossRewardView>
    {
        private Proto.SummonBossRoundRewardMsg_47_4 rewardMsg;

        private UILabel labDamage;
        private UILabel labItemName;
        private ItemContainer item;

        public override string url
        {
            get { return "UI/SummonBoss/SummonBossRewardView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        /// <summary>
        /// Clears the cached widget references as part of the base destroy.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            item = null;
            labItemName = null;
            labDamage = null;
        }

        protected override void Init()
        {
            FindInChild<Button>("mask").onClick = (go) => { CloseView(); };

            item = FindChild("window/body/Award/item").AddMissingComponent<ItemContainer>().initContainer();
            labItemName = FindInChild<UILabel>("window/body/Award/itemName");
            labDamage = FindInChild<UILabel>("window/body/Damage/Value");
        }

        protected override void HandleAfterOpenView()
        {
            // The name and icon are reset first, so a message with no reward does not show a
            // previous reward.
            labItemName.text = string.Empty;
            Singleton<ItemManager>.Instance.InitItem(item, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.BaseGoods);

            // Only the first reward entry is shown. Its key is the goods id and its val is the
            // count.
            if (rewardMsg.reward.Count > 0)
            {
                uint goodId = rewardMsg.reward[0].key;
                item.setGoods(goodId);
                item.setItemCount(rewardMsg.reward[0].val, true);
                item.updateGoodsSprite();

                labItemName.text = BaseDataMgr.instance.getGoodsVo(goodId).name;
            }

            labDamage.text = rewardMsg.myDamge.ToString();
        }

        public void OpenView(Proto.SummonBossRoundRewardMsg_47_4 msg)
        {
            rewardMsg = msg;
            base.OpenView();
        }
    }
}
