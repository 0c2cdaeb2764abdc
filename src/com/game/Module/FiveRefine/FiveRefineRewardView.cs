/*
 * Shows a cleared trial stage's reward from an 8.42 message and sends the player's choice. Callers
 * open it through OpenView(msg), which keeps the message for drawing. Each button passes its
 * reward type to FiveRefineMode.GetReward and closes the view without waiting for a reply.
 */
using com.game.consts;
using com.game.manager;
using com.game.module.test;
using Com.Game.Module.Manager;
using Proto;
using UnityEngine;

namespace Com.Game.Module.FiveRefine
{
    /// <summary>
    /// A trial stage's reward (8.42): its first goods with their name; "btn_free" takes it,
    /// "btn_double" takes it twice for energy (8.43).
    /// </summary>
    public class FiveRefineRewardView : BaseView<FiveRefineRewardView>
    {
        private DungeonTrialRewardMsg_8_42 rewardMsg;
        private ItemContainer item;

        public override string url
        {
            get { return "UI/FiveRefine/FiveRefineRewardView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        protected override void Init()
        {
            item = FindChild("item").AddMissingComponent<ItemContainer>().initContainer();
            FindInChild<Button>("btn_free").onClick = delegate(GameObject go) { TakeReward(FiveRefineMode.REWARD_FREE); };
            FindInChild<Button>("btn_double").onClick = delegate(GameObject go) { TakeReward(FiveRefineMode.REWARD_DOUBLE); };
        }

        public void OpenView(DungeonTrialRewardMsg_8_42 msg)
        {
            // The message is kept before the base open, so it is in place when the view draws it.
            rewardMsg = msg;
            base.OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            UILabel name = FindInChild<UILabel>("name");
            // The name and icon are blanked first, so a message with an empty reward list shows
            // nothing left over from the previous one.
            name.text = string.Empty;
            Singleton<ItemManager>.Instance.InitItem(item, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.BaseGoods);
            // Only the first goods is drawn; any further entries are not shown.
            if (rewardMsg.reward.Count > 0)
            {
                item.setGoods(rewardMsg.reward[0].key);
                item.setItemCount(rewardMsg.reward[0].val, true);
                item.updateGoodsSprite();
                name.text = BaseDataMgr.instance.getGoodsVo(rewardMsg.reward[0].key).name;
            }
        }

        private void TakeReward(byte type)
        {
            FiveRefineMode.Instance.GetReward(type);
            CloseView();
        }
    }
}
